/*
 * Code-behind for a WPF user control; its constructor only calls InitializeComponent to build the
 * layout defined in XAML.
 */
using System.Windows.Controls;
using Cydevex.RealNarrators.Behavior;

namespace Cydevex.RealNarrators.Views.Main
{
    /// <summary>
    /// EditTextBoxListView.xaml の相互作用ロジック
    /// </summary>
    public partial class EditTextBoxListView : UserControl
    {
        public EditTextBoxListView()
        {
            InitializeComponent();
        }
    }
}
