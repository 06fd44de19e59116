/*
 * View whose constructor does no more than load its XAML markup.
 */
namespace Cydevex.RealNarrators.Views.Main {
    /// <summary>
    /// PpsxSaveSettingsView.xaml の相互作用ロジック
    /// </summary>
    public partial class PpsxSaveSettingsView {
        public PpsxSaveSettingsView() {
            // Without this call the control renders nothing.
            InitializeComponent();
        }
    }
}
