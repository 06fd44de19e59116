/*
 * Online activation window (ActivationDialogService.ShowOnline): shows the request and sends it.
 */
using System.Windows;

namespace Cydevex.RealNarrators.Views
{
    public partial class OnlineActivationView : Window
    {
        public OnlineActivationView()
        {
            InitializeComponent();
        }
    }
}
