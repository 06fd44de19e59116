/*
 * The Microsoft voice settings: the voice name, speed and volume.
 */
namespace Cydevex.RealNarrators.Voices.Ms
{
    public interface IMsVoiceSettings
    {
        string MsName { get; }
        int MsSpeed { get; }
        int MsVolume { get; }
        float MsFast { get; }
        bool MsHighCutFilter { get; }
    }

    public interface IMsSettingRewriter
    {
        IMsVoiceSettings Rewrite(string text, IMsVoiceSettings context);
    }
}
