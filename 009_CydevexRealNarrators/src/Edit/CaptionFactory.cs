/*
 * Builds caption objects from reading info items and caption settings, either for one item or by
 * joining the display text of a sequence. Items that are caption-mode markers switch ShowCaption
 * on the shared settings object. The settings therefore carry state from one item to the next, and
 * items must be passed in reading order for a marker to affect what follows it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.TextProcessing;

namespace Cydevex.RealNarrators.Edit
{
    static class CaptionFactory
    {
        /// <summary>
        /// Returns null for a mode marker, when captions are off, or when the item has no display
        /// text; otherwise it returns a caption styled from settings.
        /// </summary>
        public static Caption CreateCaption(IReadingInfo readingInfo, CopiedCaptionSettings settings)
        {
            var info = readingInfo as CaptionModeReadingInfo;
            if (info != null)
            {
                // Writes into the caller's settings, so the switch persists for later calls that
                // share this object.
                settings.ShowCaption = info.ShowCaption;
                return null;
            }

            if (!settings.ShowCaption) return null;

            if (readingInfo.Show.IsNullOrEmpty())
            {
                return null;
            }

            if (settings.ShowCaption)
            {
                // The box size is fixed at 20 percent in both directions, whatever the settings
                // say.
                return new Caption
                {
                    CaptionValue = readingInfo.Show,
                    CaptionMode = settings.TextBoxPosition,
                    CaptionOpacity = settings.TextBoxOpacity,
                    CaptionHeightPercent = 20,
                    CaptionWidthPercent = 20,
                    CaptionFontName = settings.Font.Name,
                    CaptionFontSize = settings.Font.SizeInPoints,
                    CaptionFontItalic = settings.Font.Italic,
                    CaptionFontBold = settings.Font.Bold,
                    CaptionFontColor = settings.FontColor.ToRgb(),
                    CaptionBackColor = settings.BackColor.ToRgb(),
                };
            }

            return null;
        }

        /// <summary>
        /// Returns null when the joined text is empty, including when captions stayed off or every
        /// item was skipped.
        /// </summary>
        public static Caption CreateCaption(IEnumerable<IReadingInfo> readingInfos, CopiedCaptionSettings settings)
        {
            var text = Concat(readingInfos, settings);
            if (text.IsNullOrEmpty()) return null;
            var fontFamily = new System.Windows.Media.FontFamily(settings.Font.Name);
            // Uses the first family name WPF reports for the font, falling back to the settings
            // name if the family has none.
            var officeFontName = fontFamily.FamilyNames.Count > 0 ? fontFamily.FamilyNames.First().Value : settings.Font.Name;

                return new Caption
            {
                CaptionValue = text,
                CaptionMode = settings.TextBoxPosition,
                CaptionOpacity = settings.TextBoxOpacity,
                CaptionHeightPercent = 20,
                CaptionWidthPercent = 20,
                CaptionFontName = officeFontName,
                CaptionFontSize = settings.Font.SizeInPoints,
                CaptionFontItalic = settings.Font.Italic,
                CaptionFontBold = settings.Font.Bold,
                CaptionFontColor = settings.FontColor.ToRgb(),
                CaptionBackColor = settings.BackColor.ToRgb(),
            };
        }

        static string Concat(IEnumerable<IReadingInfo> readingInfos, CopiedCaptionSettings settings)
        {
            var sb = new StringBuilder();
            StringSegment previous = null;
            foreach (var readingInfo in readingInfos)
            {
                try
                {
                    var info = readingInfo as CaptionModeReadingInfo;
                    if (info != null)
                    {
                        settings.ShowCaption = info.ShowCaption;
                    }

                    // Unlike the single-item overload, a marker that turns captions on also has
                    // its own Show text appended.
                    if (settings.ShowCaption)
                    {
                        // Skips an item whose Original equals the previous item's and whose Show
                        // already occurs anywhere in the built text, e.g. two items from one
                        // segment both showing "abc" give "abc" once.
                        if (previous?.Equals(readingInfo.Original) == true && sb.ToString().Contains(readingInfo.Show))
                        {
                            continue;
                        }
                        sb.Append(readingInfo.Show);
                    }
                }
                finally
                {
                    // Runs even on continue, so previous always holds the item just visited,
                    // skipped or not.
                    previous = readingInfo.Original;
                }
            }
            return sb.ToString();
        }
    }
}
