/*
 * Video export states, where Progress is 0 and so is the default value.
 */
using System;

namespace Cydevex.RealNarrators.PptApp.Export
{
    public enum MovieCreationState
    {
        Progress,
        Done,
        Failed,
        Canceled
    }
}
