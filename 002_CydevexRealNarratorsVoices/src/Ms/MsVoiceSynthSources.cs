/*
 * The pieces IMsSourceGenerator cuts a text into: a speed change (<SVS n>), a volume change
 * (<SVV n>) or text to speak.
 */
namespace Cydevex.RealNarrators.Voices.Ms
{
    public class MsVoiceSynthSpeedSource : MsVoiceSynthSource
    {
        public MsVoiceType Type { get; set; }
        public string Original { get; set; }
        public int Speed { get; set; }
    }

    public class MsVoiceSynthVolumeSource : MsVoiceSynthSource
    {
        public MsVoiceType Type { get; set; }
        public string Original { get; set; }
        public int Volume { get; set; }
    }

    public class MsVoiceSynthTextSource : MsVoiceSynthSource
    {
        public MsVoiceType Type { get; set; }
        public string Original { get; set; }
        public string Text { get; set; }
    }
}
