/*
 * Wraps a chosen tag and its value in TagInputEventArgs and passes them, with a null sender, to
 * handlers of the static Input event; the tag editor behavior is one such handler.
 */
using System;
using Cydevex.RealNarrators.Tags;

namespace Cydevex.RealNarrators.Services
{
    internal static class EditTagMessageService
    {
        public static event EventHandler<TagInputEventArgs> Input;

        public static void Raise(VoiceTag tag, VoiceTagValue value)
        {
            OnInput(new TagInputEventArgs(tag, value));
        }

        private static void OnInput(TagInputEventArgs e)
        {
            Input?.Invoke(null, e);
        }
    }

    /// <summary>
    /// Both properties are get-only and are fixed by the constructor.
    /// </summary>
    public class TagInputEventArgs : EventArgs
    {
        public VoiceTag Tag { get; }
        public VoiceTagValue TagValue { get; }

        public TagInputEventArgs(VoiceTag tag, VoiceTagValue tagValue)
        {
            Tag = tag;
            TagValue = tagValue;
        }
    }
}
