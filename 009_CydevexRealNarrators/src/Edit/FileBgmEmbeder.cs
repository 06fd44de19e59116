/*
 * Adds the file's background music by inserting a new slide before the first slide in the range
 * and embedding the BGM there. StartId and EndId are first set to the first in-range slide. When
 * BGM is present, StartId moves to the inserted slide, so the reported range begins with the BGM
 * slide while EndId still starts at the original first slide.
 */
using NLog;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PptApp.Edit;
using System.IO;

namespace Cydevex.RealNarrators.Edit
{
    public class FileBgmEmbeder : IFileBgmEmbeder
    {
        private readonly ILogger _logger;

        public FileBgmEmbeder()
        {
            _logger = NLog.LogManager.GetCurrentClassLogger();
        }

        public void Embed(PptPresentation copy, RnSlideRange slideRange, EmbedResult result)
        {
            PresentationEditor presentationEditor = copy.GetPresentationEditor();
            // This id, not the one for the inserted BGM slide, seeds EndId, which EmbedService
            // then advances per slide.
            uint actualStartId = presentationEditor.GetFirstSlideId(slideRange.SlideIds);
            result.StartId = actualStartId;
            result.EndId = actualStartId;

            BgmInfo item = CreateBgmInfo(slideRange.RnFile);
            if (item != null)
            {
                uint bgmSlideid = presentationEditor.CreateBgmSlideBefore(actualStartId);
                SlideEditor slideEditor = copy.GetSlideEditor(bgmSlideid);
                slideEditor.EmbedBgmFirst(item);

                result.StartId = bgmSlideid;
                result.BgmSlideInfo = new BgmSlideInfo(bgmSlideid);
            }
        }

        /// <summary>
        /// Returns null only when BgmPath has no content. A path to a missing file is logged as a
        /// warning, but the info is still built, with the file's volume and BgmOption.Normal.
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
