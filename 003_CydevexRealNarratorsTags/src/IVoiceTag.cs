/*
 * Describes a voice tag: its text, matching patterns, kind and allowed values.
 */
using Cydevex.RealNarrators.Voices;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Cydevex.RealNarrators.Tags
{
    public interface IVoiceTag
    {
        string TagString { get; }

        string ComboItemString { get; }

        string Description { get; }

        Regex HighlightRegex { get; }

        Regex Reg { get; }

        /// <summary>
        /// GetLastValue matches with this, where GetFirstValue uses Reg.
        /// </summary>
        Regex ReverseReg { get; }

        TagType Type { get; }

        IReadOnlyList<VoiceTagValue> Values { get; }
    }
}
