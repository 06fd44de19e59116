/*
 * Markup-backed view; this constructor just loads the XAML content.
 */
namespace Cydevex.RealNarrators.Views.Main {
    /// <summary>
    /// MsVoiceSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class MsVoiceSettingView {
        public MsVoiceSettingView() {
            // Must run before any named element is touched.
            InitializeComponent();
        }
    }
}
