/*
 * Captions (VS settings-designer style): shown or not, position, opacity, font and colours of
 * the caption box, and how the note text is split and given readings (ISplitSettings).
 */
using System.Configuration;
using System.Drawing;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.TextProcessing.SlideNote;

namespace Cydevex.RealNarrators.Properties
{
    /// <summary>
    /// Each getter casts the stored object to the property's type, so a value of another type saved
    /// under one of these names throws InvalidCastException when read.
    /// </summary>
    internal sealed class CaptionSettings : ApplicationSettingsBase, ICaptionSettings
    {
        public static CaptionSettings Default { get; } = (CaptionSettings)Synchronized(new CaptionSettings());

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ShowCaption { get => (bool)this[nameof(ShowCaption)]; set => this[nameof(ShowCaption)] = value; }

        [UserScopedSetting, DefaultSettingValue("BottomHorizontal")]
        public CaptionMode TextBoxPosition { get => (CaptionMode)this[nameof(TextBoxPosition)]; set => this[nameof(TextBoxPosition)] = value; }

        /// <summary>
        /// Default strings are turned into the property's type by its type converter: "0.75"
        /// becomes the float 0.75 and "BottomHorizontal" the CaptionMode member of that name, so
        /// the string must name an existing member.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0.75")]
        public float TextBoxOpacity { get => (float)this[nameof(TextBoxOpacity)]; set => this[nameof(TextBoxOpacity)] = value; }

        /// <summary>
        /// FontConverter reads "Meiryo UI, 24pt" as a family name followed by a size in points.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Meiryo UI, 24pt")]
        public Font Font { get => (Font)this[nameof(Font)]; set => this[nameof(Font)] = value; }

        /// <summary>
        /// The colours are written fully qualified because System.Drawing, imported for Font, has a
        /// Color of its own; "#FFFFFFFF" is ARGB hex, with alpha FF meaning fully opaque.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("#FFFFFFFF")]
        public System.Windows.Media.Color FontColor { get => (System.Windows.Media.Color)this[nameof(FontColor)]; set => this[nameof(FontColor)] = value; }

        [UserScopedSetting, DefaultSettingValue("#FF000000")]
        public System.Windows.Media.Color BackColor { get => (System.Windows.Media.Color)this[nameof(BackColor)]; set => this[nameof(BackColor)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool TextBoxAutoSize { get => (bool)this[nameof(TextBoxAutoSize)]; set => this[nameof(TextBoxAutoSize)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool SplitCaption { get => (bool)this[nameof(SplitCaption)]; set => this[nameof(SplitCaption)] = value; }

        /// <summary>
        /// Both reading switches are off by default; YomiMode and YomiFormat keep their own stored
        /// values whatever these switches say.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool EnableYomiConversion { get => (bool)this[nameof(EnableYomiConversion)]; set => this[nameof(EnableYomiConversion)] = value; }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool EnableYomiSpace { get => (bool)this[nameof(EnableYomiSpace)]; set => this[nameof(EnableYomiSpace)] = value; }

        [UserScopedSetting, DefaultSettingValue("Hiragana")]
        public YomiMode YomiMode { get => (YomiMode)this[nameof(YomiMode)]; set => this[nameof(YomiMode)] = value; }

        [UserScopedSetting, DefaultSettingValue("Yomigana")]
        public YomiFormat YomiFormat { get => (YomiFormat)this[nameof(YomiFormat)]; set => this[nameof(YomiFormat)] = value; }
    }
}
