/*
 * Offline activation request window (ActivationDialogService.ShowOfflineRequest): the mail to send.
 */
using System.Windows;

namespace Cydevex.RealNarrators.Views
{
    public partial class OfflineActivationRequestView : Window
    {
        public OfflineActivationRequestView()
        {
            InitializeComponent();
        }
    }
}
