/*
 * Builds caption objects and caption text for slide embedding. CreateCaption maps caption settings
 * to a Caption, and Concat joins reading texts while following caption on/off switches embedded in
 * the readings, returning the text together with the final caption state.
 */
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.TextProcessing;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media;

namespace Cydevex.RealNarrators.SlideEditing.Implements
{
    internal static class CaptionFactory
    {
        /// <summary>
        /// Null or empty text yields no caption. Height and width are fixed at 20 percent
        /// regardless of settings.
        /// </summary>
        public static Caption CreateCaption(string captionValue, ICaptionSettings settings)
        {
            if (captionValue.IsNullOrEmpty())
            {
                return null;
            }

            var fontFamily = new FontFamily(settings.Font.Name);
            // Uses the first family name that WPF reports for the font, falling back to the
            // configured name when the family lists none.
            var officeFontName = fontFamily.FamilyNames.Count > 0 ? fontFamily.FamilyNames.First().Value : settings.Font.Name;

            return new Caption
            {
                CaptionValue = captionValue,
                CaptionMode = settings.TextBoxPosition,
                CaptionOpacity = settings.TextBoxOpacity,
                CaptionHeightPercent = 20,
                CaptionWidthPercent = 20,
                CaptionFontName = officeFontName,
                CaptionFontSize = settings.Font.SizeInPoints,
                CaptionFontItalic = settings.Font.Italic,
                CaptionFontBold = settings.Font.Bold,
                CaptionFontColor = settings.FontColor.ToRgb(),
                CaptionBackColor = settings.BackColor.ToRgb()
            };
        }

        /// <summary>
        /// A CaptionModeReadingInfo updates the state before its own text is considered, so it is
        /// appended only if it switches captions on. Readings seen while captions are off are
        /// dropped, and the final state is returned so the caller can continue from it.
        /// </summary>
        public static (string, bool) Concat(IEnumerable<IReadingInfo> readingInfos, bool initialShowCaption)
        {
            var builder = new StringBuilder();
            StringSegment prev = null;

            var currentShowCaption = initialShowCaption;
            foreach (var reading in readingInfos)
            {
                try
                {
                    if (reading is CaptionModeReadingInfo captionModeReading)
                    {
                        currentShowCaption = captionModeReading.ShowCaption;
                    }

                    if (currentShowCaption)
                    {
                        // 重複を避ける 同じセグメントで読みが拡張するやつと、テキストが広がるやつ
                        if (prev?.Equals(reading.Original) == true && builder.ToString().Contains(reading.Show))
                        {
                            continue;
                        }

                        builder.Append(reading.Show);
                    }
                }
                finally
                {
                    // Updating prev in finally means it advances even after the continue above and
                    // for readings dropped while captions are off.
                    prev = reading.Original;
                }
            }

            return (builder.ToString(), currentShowCaption);
        }
    }
}
