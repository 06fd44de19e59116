/*
 * A mutable snapshot of caption settings, plus an extension that builds one from any
 * ICaptionSettings. Later assignments to the snapshot's properties leave the source object's
 * values as they were.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.TextProcessing;

using Color = System.Windows.Media.Color;

using ICaptionSettings = Cydevex.RealNarrators.PptApp.Edit.ICaptionSettings;

namespace Cydevex.RealNarrators.Edit
{
    /// <summary>
    /// Plain auto-properties implement both ICaptionSettings and SlideNote.ISplitSettings, so one
    /// instance can be passed where either is expected. EmbedService.ParseSlide writes ShowCaption
    /// on it while it walks slides.
    /// </summary>
    public class CopiedCaptionSettings : ICaptionSettings, SlideNote.ISplitSettings
    {
        public bool SkipCaptionEmbeding { get; set; }

        public bool ShowCaption { get; set; }

        public bool SplitCaption { get; set; }

        public CaptionMode TextBoxPosition { get; set; }

        public float TextBoxOpacity { get; set; }

        public Font Font { get; set; }
        public Color FontColor { get; set; }
        public Color BackColor { get; set; }

        public bool TextBoxAutoSize { get; set; }
    }

    public static class CaptionSettingsExtension
    {
        /// <summary>
        /// Copies property by property into a new object. Font is assigned by reference, so the
        /// copy and the source share one Font instance, while the Color structs are copied by
        /// value.
        /// </summary>
        public static CopiedCaptionSettings Copy(this ICaptionSettings self)
        {
            return new CopiedCaptionSettings
            {
                ShowCaption = self.ShowCaption,
                SplitCaption = self.SplitCaption,
                TextBoxPosition = self.TextBoxPosition,
                TextBoxOpacity = self.TextBoxOpacity,
                Font = self.Font,
                FontColor = self.FontColor,
                BackColor = self.BackColor,
                TextBoxAutoSize = self.TextBoxAutoSize,
            };
        }
    }
}
