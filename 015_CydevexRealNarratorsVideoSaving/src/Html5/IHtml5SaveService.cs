/*
 * Contract for saving an RnFile as HTML5 output into a directory. It takes video save settings,
 * caption settings and an HTML5 config, and supports progress reporting and cancellation.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Cydevex.RealNarrators.Media;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.SlideEditing;

namespace Cydevex.RealNarrators.VideoSaving.Html5
{
    public interface IHtml5SaveService
    {
        Task<Html5SaveResult> SaveHtml5(
            RnFile file,
            DirectoryInfo dest,
            IVideoSaveSettings videoSaveSettings,
            ICaptionSettings captionSettings,
            Html5SaveConfig html5SaveConfig,
            IProgress<ProgressData> progress,
            CancellationToken token
        );
    }
}
