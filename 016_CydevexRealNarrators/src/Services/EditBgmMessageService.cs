/*
 * Raise passes a string to every handler of the static Input event, with a null sender; when no
 * handler is attached, nothing happens.
 */
using System;
using Cydevex.RealNarrators.Tags;

namespace Cydevex.RealNarrators.Services
{
    internal static class EditBgmMessageService
    {
        public static event EventHandler<string> Input;

        public static void Raise(string value)
        {
            OnInput(value);
        }

        private static void OnInput(string e)
        {
            Input?.Invoke(null, e);
        }
    }
}
