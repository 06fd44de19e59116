/*
 * An IFileBgmEmbeder that puts the BGM on the existing first slide of the range instead of
 * inserting a new slide. StartId and EndId both stay on that slide. BgmSlideInfo points at the
 * same id and is built with true as its second argument. The BGM info is built from the file
 * exactly as in FileBgmEmbeder.
 */
using NLog;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PptApp.Edit;
using System.IO;

namespace Cydevex.RealNarrators.Edit
{
    public class FileBgmEmbeder2 : IFileBgmEmbeder
    {
        private readonly ILogger _logger;

        public FileBgmEmbeder2()
        {
            _logger = NLog.LogManager.GetCurrentClassLogger();
        }

        public void Embed(PptPresentation copy, RnSlideRange slideRange, EmbedResult result)
        {
            PresentationEditor presentationEditor = copy.GetPresentationEditor();
            result.StartId = presentationEditor.GetFirstSlideId(slideRange.SlideIds);
            result.EndId = result.StartId;

            BgmInfo item = CreateBgmInfo(slideRange.RnFile);
            if (item != null)
            {
                // This reuses the range's first slide, so no slide is added and the slide count
                // stays the same.
                SlideEditor slideEditor = copy.GetSlideEditor(result.StartId);
                slideEditor.EmbedBgmFirst(item);
                result.BgmSlideInfo = new BgmSlideInfo(result.StartId, true);
            }
        }

        /// <summary>
        /// Returns null only for an empty BgmPath. A missing file only triggers a warning, and the
        /// info is still returned.
        /// </summary>
        private BgmInfo CreateBgmInfo(RnFile file)
        {
            _logger.Trace("Create file bgm embedding info.");
            if (file.BgmPath.HasContent())
            {
                if (!File.Exists(file.BgmPath))
                {
                    _logger.Warn("BGM file not available. " + file.BgmPath);
                }

                var ret = new BgmInfo(file.BgmPath,
                    file.BgmVolume,
                    BgmOption.Normal);
                _logger.Trace("BGM embedding info created. {bgm}");
                return ret;
            }
            else
            {
                _logger.Trace("BGM path is not specified.");
            }

            return null;
        }
    }
}
