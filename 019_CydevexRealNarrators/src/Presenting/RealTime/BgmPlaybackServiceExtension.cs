/*
 * Plays optional background music through BgmPlaybackService, passing on the file name and volume
 * held in BgmInfo.
 */
using Cydevex.RealNarrators.Audio.Player;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.Playback;
using System.IO;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.Presenting.RealTime
{
    internal static class BgmPlaybackServiceExtension
    {
        public static Task Play(this BgmPlaybackService self, BgmInfo bgm, IPlayerSetting playerSetting)
        {
            // A null BgmInfo or a file not found on disk gives an already completed task, so
            // callers can await the result either way.
            if (bgm == null) { return Task.CompletedTask; }

            if (File.Exists(bgm.FileName))
            {
                return self.Play(bgm.FileName, bgm.Volume, playerSetting);
            }
            else
            {
                return Task.CompletedTask;
            }
        }
    }
}
