/*
 * Module constants: a fixed GUID string and a constant video-save switch.
 */
namespace Cydevex.RealNarrators.VideoSaving
{
    static class VideoSavingModule
    {
        public const string Guid = "{396143DB-E728-437C-86B2-54F7BC376C95}";

        public const bool EnableVideoSave = true;
    }
}
