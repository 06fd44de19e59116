/*
 * Code-behind for a WPF user control; its constructor only calls InitializeComponent to build the
 * layout from XAML.
 */
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views.Main
{
    /// <summary>
    /// CustomTranslatorCategory.xaml の相互作用ロジック
    /// </summary>
    public partial class CustomTranslatorCategory : UserControl
    {
        public CustomTranslatorCategory()
        {
            InitializeComponent();
        }
    }
}
