/*
 * Turns a close request into a hide while DisableClosing is true, so the window instance survives
 * and can be shown again.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using NLog;

namespace Cydevex.RealNarrators.Views
{
    /// <summary>
    /// NotificationView.xaml の相互作用ロジック
    /// </summary>
    public partial class NotificationView
    {
        /// <summary>
        /// Defaults to true; set it to false before calling Close when the window must really
        /// close.
        /// </summary>
        public bool DisableClosing { get; set; } = true;
        public NotificationView()
        {
            InitializeComponent();
        }

        private void NotificationView_OnClosing(object sender, CancelEventArgs e)
        {
            if (DisableClosing)
            {
                // Without cancelling, WPF would close the window, and a closed window cannot be
                // shown again.
                e.Cancel = true;
                Hide();
            }
        }
    }
}
