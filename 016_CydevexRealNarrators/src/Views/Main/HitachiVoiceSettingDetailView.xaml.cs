/*
 * Code-behind for a XAML view whose constructor only loads the markup.
 */
namespace Cydevex.RealNarrators.Views.Main {
    /// <summary>
    /// HitachiVoiceSettingDetailView.xaml の相互作用ロジック
    /// </summary>
    public partial class HitachiVoiceSettingDetailView {
        public HitachiVoiceSettingDetailView() {
            // Builds the elements declared in markup; skipping it leaves the view empty.
            this.InitializeComponent();
        }
    }
}
