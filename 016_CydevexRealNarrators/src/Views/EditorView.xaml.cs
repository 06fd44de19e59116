/*
 * Internal code-behind for the editor window, which only builds its XAML-defined content when
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views
{
    /// <summary>
    /// EditorView.xaml の相互作用ロジック
    /// </summary>
    internal partial class EditorView : Window
    {
        public EditorView()
        {
            InitializeComponent();
        }
    }
}
