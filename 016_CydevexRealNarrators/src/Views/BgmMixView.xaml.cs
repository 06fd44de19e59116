/*
 * Code-behind for the BGM mix window; it only loads the layout declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views
{
    /// <summary>
    /// BgmMix.xaml の相互作用ロジック
    /// </summary>
    public partial class BgmMixView : Window
    {
        public BgmMixView()
        {
            InitializeComponent();
        }
    }
}
