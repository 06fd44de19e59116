/*
 * Declares a fixed GUID string and an enabled switch, both compile-time constants.
 */
namespace Cydevex.RealNarrators.AudioSaving
{
    static class AudioSavingModule
    {
        public const string Guid = "{C379F374-835D-4E3C-83ED-6B4BC0EFB638}";
        public const bool EnableAudioSave = true;
    }
}
