/*
 * Main window layout (VS settings-designer style): size, position, state and panel heights,
 * saved on exit.
 */
using System.Configuration;
using System.Windows;

namespace Cydevex.RealNarrators.Properties
{
    /// <summary>
    /// The main window's geometry is kept per user. Nothing here saves it, so the values reach disk
    /// only when a caller calls Save.
    /// </summary>
    internal sealed class WindowSettings : ApplicationSettingsBase
    {
        public static WindowSettings Default { get; } = (WindowSettings)Synchronized(new WindowSettings());

        [UserScopedSetting, DefaultSettingValue("1280")]
        public int Width { get => (int)this[nameof(Width)]; set => this[nameof(Width)] = value; }

        [UserScopedSetting, DefaultSettingValue("800")]
        public int Height { get => (int)this[nameof(Height)]; set => this[nameof(Height)] = value; }

        /// <summary>
        /// With Left and Top at 100 and the size at 1280 by 800, the default window covers x 100 to
        /// 1380 and y 100 to 900.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("100")]
        public int Left { get => (int)this[nameof(Left)]; set => this[nameof(Left)] = value; }

        [UserScopedSetting, DefaultSettingValue("100")]
        public int Top { get => (int)this[nameof(Top)]; set => this[nameof(Top)] = value; }

        /// <summary>
        /// "Normal" is parsed by name into System.Windows.WindowState.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Normal")]
        public WindowState WindowState { get => (WindowState)this[nameof(WindowState)]; set => this[nameof(WindowState)] = value; }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool HideBottom { get => (bool)this[nameof(HideBottom)]; set => this[nameof(HideBottom)] = value; }

        /// <summary>
        /// Panel heights are doubles, matching WPF's sizes, while the window size and position
        /// above are ints.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("500")]
        public double BottomHeight { get => (double)this[nameof(BottomHeight)]; set => this[nameof(BottomHeight)] = value; }

        [UserScopedSetting, DefaultSettingValue("100")]
        public double EditToolHeight { get => (double)this[nameof(EditToolHeight)]; set => this[nameof(EditToolHeight)] = value; }
    }
}
