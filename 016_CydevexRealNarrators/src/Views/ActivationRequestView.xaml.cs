/*
 * Code-behind for the activation request window; it only builds the XAML-defined content, so its
 * behaviour lives in markup and bindings.
 */
using System.Windows;
using System.Windows.Controls;
using Cydevex.RealNarrators.Presenting;

namespace Cydevex.RealNarrators.Views
{
    /// <summary>
    /// ActivationRequestView.xaml の相互作用ロジック
    /// </summary>
    public partial class ActivationRequestView : Window
    {
        public ActivationRequestView()
        {
            InitializeComponent();
        }
    }
}
