/*
 * Code-behind for a WPF user control; the constructor only calls InitializeComponent to build the
 * XAML-defined layout.
 */
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views.Main
{
    /// <summary>
    /// EmbedSlideShowSettingsView.xaml の相互作用ロジック
    /// </summary>
    public partial class EmbedSlideShowSettingsView : UserControl
    {
        public EmbedSlideShowSettingsView()
        {
            InitializeComponent();
        }
    }
}
