/*
 * Implements both the video-saving and HTML5-saving interfaces with methods that do no work. Each
 * method returns an already completed task holding a shared Unsupported result. The file,
 * destination, settings, progress reporter and token are all ignored. Callers therefore get no
 * progress reports and no exception, and must read the result to learn that nothing was saved.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.RealNarrators.Files;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.VideoSaving.Html5;

namespace Cydevex.RealNarrators.VideoSaving
{
    public class EmptyVideoSavingService : IVideoSavingService, IHtml5SaveService
    {
        public Task<Html5SaveResult> SaveHtml5(RnFile file, System.IO.DirectoryInfo dest, IVideoSaveSettings videoSaveSettings,
                                               ICaptionSettings captionSettings, Html5SaveConfig html5SaveConfig, IProgress<ProgressData> progress, CancellationToken token)
        {
            return Task.FromResult(Html5SaveResult.Unsupported);
        }

        public Task<VideoSaveResult> SaveVideoPerFile(RnFile file,System.IO.FileInfo dest, IVideoSaveSettings videoSaveSettings, ICaptionSettings captionSettings, IProgress<ProgressData> progress, CancellationToken token)
        {
            return Task.FromResult(VideoSaveResult.Unsupported);
        }

        /// <summary>
        /// The token is never checked, so even a cancelled token yields Unsupported rather than a
        /// cancel result.
        /// </summary>
        public Task<VideoSaveResult> SaveVideoRange(RnSlideRange file, System.IO.FileInfo dest, IVideoSaveSettings videoSaveSettings, ICaptionSettings captionSettings, IProgress<ProgressData> progress, CancellationToken token)
        {           
            return Task.FromResult(VideoSaveResult.Unsupported);
        }

        public Task<VideoSaveResult> SaveVideoPerSlide(RnFile file, System.IO.DirectoryInfo dest, IVideoSaveSettings videoSaveSettings, ICaptionSettings captionSettings, IProgress<ProgressData> progress, CancellationToken token)
        {
            return Task.FromResult(VideoSaveResult.Unsupported);
        }
    }
}
