/*
 * Code-behind for a WPF window; its constructor only calls InitializeComponent to build the window
 * from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views
{
    /// <summary>
    /// TranslationSavingView.xaml の相互作用ロジック
    /// </summary>
    public partial class TranslationSavingView : Window
    {
        public TranslationSavingView()
        {
            InitializeComponent();
        }
    }
}
