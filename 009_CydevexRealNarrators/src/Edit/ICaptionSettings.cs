/*
 * Read-only caption settings that extend the split settings: whether captions are shown, text box
 * position, opacity and auto-size, and the font, text colour and background colour.
 */
using System.Drawing;
using System.Windows.Media;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.TextProcessing.SlideNote;

namespace Cydevex.RealNarrators.Edit
{
    public interface ICaptionSettings : ISplitSettings
    {
        bool ShowCaption { get; }

        CaptionMode TextBoxPosition { get; }

        float TextBoxOpacity { get; }

        Font Font { get; }
        System.Windows.Media.Color FontColor { get; }
        System.Windows.Media.Color BackColor { get; }
        bool TextBoxAutoSize { get; }
    }
}
