/*
 * Extension on BgmPlaybackService that plays a BgmInfo's file at its volume, or returns an already
 * completed task when no info is given or the file does not exist.
 */
using System.Threading.Tasks;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.Playback;

namespace Cydevex.RealNarrators.Works.SlideShow.RealTime
{
    internal static class BgmPlaybackServiceExtension
    {
        public static Task Play(this BgmPlaybackService self, BgmInfo? bgm)
        {
            if(bgm == null) return Task.CompletedTask;
            if(System.IO.File.Exists(bgm.FileName) == false) return Task.CompletedTask;
            return self.Play(bgm.FileName, bgm.Volume);
        }
    }
}
