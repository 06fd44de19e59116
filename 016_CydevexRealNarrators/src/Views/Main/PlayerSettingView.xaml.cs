/*
 * Code-behind that only instantiates the content declared in XAML.
 */
namespace Cydevex.RealNarrators.Views.Main {
    /// <summary>
    /// PlayerSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class PlayerSettingView {
        public PlayerSettingView() {
            // Generated from the markup; creates and connects named elements.
            InitializeComponent();
        }
    }
}
