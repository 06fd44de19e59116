/*
 * Gives a read-only view of caption appearance and text box placement, layered on the inherited
 * text-splitting settings.
 */
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.TextProcessing.SlideNote;

namespace Cydevex.RealNarrators.SlideEditing
{
	/// <summary>
/// Represents caption settings.
/// </summary>
public interface ICaptionSettings : ISplitSettings
    {
        bool ShowCaption { get; }
        CaptionMode TextBoxPosition { get; }
        float TextBoxOpacity { get; }
        /// <summary>
        /// The font comes from System.Drawing, while both colors use the WPF media Color type, so
        /// implementers work with both libraries.
        /// </summary>
        System.Drawing.Font Font { get; }
        System.Windows.Media.Color FontColor { get; }
        System.Windows.Media.Color BackColor { get; }
        bool TextBoxAutoSize { get; }
    }
}
