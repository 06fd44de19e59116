/*
 * Shows an about window whose embedded browser loads the view model's address when the window
 * loads. Any later navigation inside the browser is cancelled and opened by the system shell
 * instead.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Cydevex.RealNarrators.ViewModels;

namespace Cydevex.RealNarrators.Views
{
    /// <summary>
    /// AboutView.xaml の相互作用ロジック
    /// </summary>
    public partial class AboutView : Window
    {
        /// <summary>
        /// Stays false until the first Navigating event has passed, so only that first load stays
        /// inside the window.
        /// </summary>
        private bool _willNavigate;
        public AboutView()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(this.DataContext is AboutViewModel viewModel)) { return; }

            WebBrowser.Navigate(viewModel.Uri);
        }

        private void WebBrowser_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            if (!_willNavigate)
            {
                _willNavigate = true;
                return;
            }

            e.Cancel = true;

            // UseShellExecute lets the operating system open the address with its registered
            // handler.
            Process.Start(new ProcessStartInfo
            {
                FileName = e.Uri.ToString(),
                UseShellExecute = true,
            });
        }
    }
}
