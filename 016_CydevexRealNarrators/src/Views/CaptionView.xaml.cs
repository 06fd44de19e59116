/*
 * Code-behind for the caption window, limited to building the XAML-defined content at
 * construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views
{
    /// <summary>
    /// CaptionView.xaml の相互作用ロジック
    /// </summary>
    public partial class CaptionView : Window
    {
        public CaptionView()
        {
            InitializeComponent();
        }
    }
}
