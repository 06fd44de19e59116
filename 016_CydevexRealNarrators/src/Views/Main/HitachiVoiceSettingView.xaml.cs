/*
 * Partial class paired with XAML; the constructor does nothing but load it.
 */
namespace Cydevex.RealNarrators.Views.Main {
    /// <summary>
    /// HitachiVoiceSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class HitachiVoiceSettingView {
        public HitachiVoiceSettingView() {
            // Loads the element tree generated from the markup.
            this.InitializeComponent();
        }
    }
}
