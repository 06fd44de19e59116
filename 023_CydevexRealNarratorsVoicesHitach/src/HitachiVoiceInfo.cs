/*
 * Records, at construction, whether the V3 and V4 engine files exist and which narrators of each
 * version have a voice file on disk. The constructor runs every check once and stores the results
 * in read-only properties. Later installs or deletions are not seen until a new instance is made.
 */
using System.Linq;

using NLog;

namespace Cydevex.RealNarrators.Voices.Hitachi
{
    public class HitachiVoiceInfo : IHitachiVoiceInfo
    {
        public HitachiVoiceInfo(IHitachiConfig config)
        {
            Config = config;
            IsV3FileAvailable = GetIsV3FileAvailable();
            // A voice is kept only if its file exists in the data folder. This filter runs even
            // when IsV3FileAvailable is false.
            V3AvailableVoice = Voices.HitachiV3Voices.GetV3Voices().Where(ExistsV3).ToArray();

            IsV4FileAvailable = GetIsV4FileAvailable();
            V4AvailableVoice = Voices.HitachiV4Voices.GetV4Voices().Where(ExistsV4).ToArray();
        }

        public IHitachiConfig Config { get; }

        public bool IsV3FileAvailable { get; }

        public HitachiVoice[] V3AvailableVoice { get; }

        public bool IsV4FileAvailable { get; }

        public HitachiVoice[] V4AvailableVoice { get; }

        private bool GetIsV4FileAvailable()
        {
            if (!System.IO.File.Exists(Config.GetV4DllPath()))
            {
                return false;
            }

            if (!System.IO.Directory.Exists(Config.GetV4DataPath()))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Filters on file presence alone and does not consult the DLL or directory checks.
        /// </summary>
        private bool ExistsV4(HitachiVoice arg)
        {
            return System.IO.File.Exists(System.IO.Path.Combine(Config.GetV4DataPath(), arg.FileName));
        }

        private bool GetIsV3FileAvailable()
        {
            if (!System.IO.File.Exists(Config.GetV3DllPath()))
            {
                return false;
            }

            if (!System.IO.Directory.Exists(Config.GetV3DataPath()))
            {
                return false;
            }

            return true;
        }
        private bool ExistsV3(HitachiVoice arg)
        {
            return System.IO.File.Exists(System.IO.Path.Combine(Config.GetV3DataPath(), arg.FileName));
        }
    }
}
