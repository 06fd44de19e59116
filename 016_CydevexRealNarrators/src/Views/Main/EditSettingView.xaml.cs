/*
 * Code-behind for a WPF user control whose constructor only builds its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views.Main
{
    /// <summary>
    /// EditSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class EditSettingView : UserControl
    {
        public EditSettingView()
        {
            InitializeComponent();
        }
    }
}
