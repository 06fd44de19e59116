/*
 * Code-behind for a WPF user control; the constructor only calls InitializeComponent to build the
 * XAML-defined layout.
 */
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views.Main
{
    /// <summary>
    /// EditAnimationListView.xaml の相互作用ロジック
    /// </summary>
    public partial class EditAnimationListView : UserControl
    {
        public EditAnimationListView()
        {
            InitializeComponent();
        }
    }
}
