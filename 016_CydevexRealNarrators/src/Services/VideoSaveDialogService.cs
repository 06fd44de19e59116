/*
 * Picks where to save a video. The file filter, default name and extension follow the codec in the
 * injected settings. The service also offers a folder picker and hands slide range selection to
 * SlideRangeDialogService.
 */
using System.IO;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Views;
using Cydevex.RealNarrators.VideoSaving;

namespace Cydevex.RealNarrators.Services
{
    internal class VideoSaveDialogService
    {
        private readonly MainView _mainView;
        private readonly IVideoSaveSettings _videoSaveSettings;
        private readonly ILogger _logger;

        [Unity.InjectionConstructor]
        public VideoSaveDialogService(
            MainView mainView,
            IVideoSaveSettings videoSaveSettings,
            ILogger logger)
        {
            _mainView = mainView;
            _videoSaveSettings = videoSaveSettings;
            _logger = logger;
        }

        public async Task<string> SelectVideoPath(string defName)
        {
            // The codec is logged before the dialog is built.
            _logger.Info("{0}", _videoSaveSettings.Codec);

            var b = CommonSaveFileDialogBuilder.CreateDefault();
            // For MP4, a defName of talk.pptx suggests talk with the extension mp4. A codec other
            // than MP4 or WMV adds no filter, name or extension.
            switch (_videoSaveSettings.Codec)
            {
                case VideoSaveCodec.MP4:

                    b.AddExtension(Resources.VideoSaveDialogService_Mp4, "*.mp4");
                    b.AddDefaultFileName(Path.GetFileNameWithoutExtension(defName));
                    b.AddDefaultExtension("mp4");
                    break;
                case VideoSaveCodec.WMV:
                    b.AddExtension("WMVファイル", "*.wmv");
                    b.AddDefaultFileName(Path.GetFileNameWithoutExtension(defName));
                    b.AddDefaultExtension("wmv");
                    break;
            }

            // The builder's save result is returned unchanged.
            var path = await b.SaveFile().ConfigureAwait(false);
            return path;
        }

        public async Task<string> SelectVideoFolderPath()
        {
            var result = await CommonOpenFileDialogBuilder.CreateSelectFolder().SelectFolder().ConfigureAwait(false);
            return result;
        }


        /// <summary>
        /// This only delegates, so the range rules are those of
        /// SlideRangeDialogService.SelectSlideRange.
        /// </summary>
        public async Task<RnSlideRange> SelectSlideRange(RnFile file)
        {
            return await SlideRangeDialogService.SelectSlideRange(file).ConfigureAwait(false);
        }
    }
}
