/*
 * Code-behind for a WPF user control that builds its XAML layout and exposes one bool dependency
 * property, false by default, so XAML or bindings can switch the display of a description text on
 * or off.
 */
using System.Windows;

namespace Cydevex.RealNarrators.Views.Main
{
    /// <summary>
    /// ApplicationSlideShowSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class ApplicationSlideShowSettingView : System.Windows.Controls.UserControl
    {
        public ApplicationSlideShowSettingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 編集モードの説明文表示状態。
        /// </summary>
        public static readonly DependencyProperty ShowSlideShowTypeDescriptionProperty =
             DependencyProperty.Register(nameof(ShowSlideShowTypeDescription), typeof(bool), typeof(ApplicationSlideShowSettingView),
                 new FrameworkPropertyMetadata(false));
        /// <summary>
        /// The WPF binding system reads and writes the registered property directly, bypassing this
        /// wrapper, so any logic added here would not run for bindings.
        /// </summary>
        public bool ShowSlideShowTypeDescription
        {
            get => (bool)GetValue(ShowSlideShowTypeDescriptionProperty);
            set => SetValue(ShowSlideShowTypeDescriptionProperty, value);
        }
    }
}
