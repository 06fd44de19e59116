/*
 * Code-behind for a WPF window whose constructor only builds the window from its XAML markup via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views
{
    /// <summary>
    /// VideoJoiner.xaml の相互作用ロジック
    /// </summary>
    public partial class VideoJoinerView : System.Windows.Window
    {
        public VideoJoinerView()
        {
            InitializeComponent();
        }
    }
}
