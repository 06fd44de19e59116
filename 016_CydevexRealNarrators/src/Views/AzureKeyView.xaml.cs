/*
 * Code-behind for the Azure key window; the constructor only builds its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views
{
    /// <summary>
    /// AzureKeyView.xaml の相互作用ロジック
    /// </summary>
    public partial class AzureKeyView : Window
    {
        public AzureKeyView()
        {
            InitializeComponent();
        }
    }
}
