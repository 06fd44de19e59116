/*
 * Code-behind for a WPF user control whose constructor only builds its XAML layout via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views.Main
{
    /// <summary>
    /// EditBgmView.xaml の相互作用ロジック
    /// </summary>
    public partial class EditBgmView : UserControl
    {
        public EditBgmView()
        {
            InitializeComponent();
        }
    }
}
