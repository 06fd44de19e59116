/*
 * Message window with a button that closes it, queuing the close through the window's dispatcher.
 */
using System.Windows;
using System.Timers;
using System.Windows.Threading;

namespace Cydevex.RealNarrators.Views
{
    /// <summary>
    /// AutoCloseMessageView.xaml の相互作用ロジック
    /// </summary>
    public partial class AutoCloseMessageView : Window
    {
        public AutoCloseMessageView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // InvokeAsync runs Close after the click handler returns, not inside it.
            Dispatcher.InvokeAsync(Close);
        }
    }
}
