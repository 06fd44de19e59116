namespace Cydevex.RealNarrators.Tags
{
    public static class VoiceTagIntExtensions
    {
        public static int? GetFirstValue(this IVoiceTag tag, string text)
        {
            var m = tag.Reg.Match(text);
            return m.Success ? m.GetIntValue() : (int?)null;
        }

        public static int? GetLastValue(this IVoiceTag tag, string text)
        {
            var m = tag.ReverseReg.Match(text);
            return m.Success ? m.GetIntValue() : (int?)null;
        }
    }
}
