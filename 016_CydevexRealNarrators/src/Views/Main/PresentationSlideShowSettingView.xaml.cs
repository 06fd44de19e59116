/*
 * Partial class pairing with XAML; the constructor only loads that markup.
 */
namespace Cydevex.RealNarrators.Views.Main {
    /// <summary>
    /// PresentationSlideShowSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class PresentationSlideShowSettingView {
        public PresentationSlideShowSettingView() {
            // Parses the markup and assigns the named element fields.
            InitializeComponent();
        }
    }
}
