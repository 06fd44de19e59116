/*
 * Code-behind for the dictionary manager window; construction only builds its XAML-defined
 * content.
 */
using System.Windows;

namespace Cydevex.RealNarrators.Views
{
    /// <summary>
    /// DictionaryManagerView.xaml の相互作用ロジック
    /// </summary>
    public partial class DictionaryManagerView : Window
    {
        public DictionaryManagerView()
        {
            InitializeComponent();
        }
    }
}
