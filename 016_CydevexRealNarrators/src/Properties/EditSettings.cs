/*
 * Note editor settings (VS settings-designer style): automatic tag selection, font and colours.
 */
using System.Configuration;
using System.Drawing;

namespace Cydevex.RealNarrators.Properties
{
    /// <summary>
    /// Unlike the other settings classes in this folder, this one implements no interface, so code
    /// reaches these values through Default and this class directly.
    /// </summary>
    internal sealed class EditSettings : ApplicationSettingsBase
    {
        public static EditSettings Default { get; } = (EditSettings)Synchronized(new EditSettings());

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool NoteEditAutoSelect { get => (bool)this[nameof(NoteEditAutoSelect)]; set => this[nameof(NoteEditAutoSelect)] = value; }

        /// <summary>
        /// FontConverter reads the default as family and size in points, here 12pt, half the
        /// caption default.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Meiryo UI, 12pt")]
        public Font NoteEditFont { get => (Font)this[nameof(NoteEditFont)]; set => this[nameof(NoteEditFont)] = value; }

        /// <summary>
        /// Colours are ARGB hex strings parsed by the WPF ColorConverter; all three defaults start
        /// with FF, so each colour is fully opaque and the reading colour is not blended by its own
        /// alpha.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("#FF000000")]
        public System.Windows.Media.Color NoteEditFontColor { get => (System.Windows.Media.Color)this[nameof(NoteEditFontColor)]; set => this[nameof(NoteEditFontColor)] = value; }

        [UserScopedSetting, DefaultSettingValue("#FFFFE080")]
        public System.Windows.Media.Color NoteEditReadingColor { get => (System.Windows.Media.Color)this[nameof(NoteEditReadingColor)]; set => this[nameof(NoteEditReadingColor)] = value; }

        [UserScopedSetting, DefaultSettingValue("#FF0000FF")]
        public System.Windows.Media.Color NoteEditFontTagColor { get => (System.Windows.Media.Color)this[nameof(NoteEditFontTagColor)]; set => this[nameof(NoteEditFontTagColor)] = value; }
    }
}
