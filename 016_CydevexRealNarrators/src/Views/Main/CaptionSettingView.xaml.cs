/*
 * Code-behind for a WPF user control; its constructor only calls InitializeComponent to build the
 * layout from XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views.Main
{
    /// <summary>
    /// CaptionSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class CaptionSettingView : UserControl
    {
        public CaptionSettingView()
        {
            InitializeComponent();
        }
    }
}
