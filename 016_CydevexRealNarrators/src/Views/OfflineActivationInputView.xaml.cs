/*
 * Offline activation input window (ActivationDialogService.ShowOfflineInput): the reply to check.
 */
using System.Windows;

namespace Cydevex.RealNarrators.Views
{
    public partial class OfflineActivationInputView : Window
    {
        public OfflineActivationInputView()
        {
            InitializeComponent();
        }
    }
}
