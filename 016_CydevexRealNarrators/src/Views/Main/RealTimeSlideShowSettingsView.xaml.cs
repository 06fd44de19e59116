/*
 * Code-behind for a XAML view; its constructor just loads the markup.
 */
namespace Cydevex.RealNarrators.Views.Main {
    /// <summary>
    /// RealTimeSlideShowSettingsView.xaml の相互作用ロジック
    /// </summary>
    public partial class RealTimeSlideShowSettingsView {
        public RealTimeSlideShowSettingsView() {
            // Builds the element tree declared in markup.
            InitializeComponent();
        }
    }
}
