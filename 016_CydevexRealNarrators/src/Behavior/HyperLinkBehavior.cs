/*
 * Provides an attached boolean property that, when set to true on a Hyperlink, subscribes a click
 * handler that opens the link's address through the shell; setting it back to false removes that
 * handler. Non-Hyperlink targets are ignored.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;

namespace Cydevex.RealNarrators.Behavior
{
    static class HyperLinkBehavior
    {
        /// <summary>
        /// Defaults to false, and the callback runs only when the value actually changes, so
        /// repeated true assignments don't stack handlers.
        /// </summary>
        public static readonly DependencyProperty OpenBrowserProperty = DependencyProperty.RegisterAttached(
            "OpenBrowser", typeof(bool), typeof(HyperLinkBehavior), new FrameworkPropertyMetadata(false, PropertyChangedCallback));

        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Hyperlink hyperlink)
            {
                var v = (bool)e.NewValue;
                SetEventHandler(hyperlink, v);
            }
        }

        public static bool GetOpenBrowser(DependencyObject element)
        {
            return (bool)element.GetValue(OpenBrowserProperty);
        }

        public static void SetOpenBrowser(DependencyObject element, bool value)
        {
            element.SetValue(OpenBrowserProperty, value);
        }

        private static void SetEventHandler(Hyperlink hyperlink, bool enable)
        {
            if (enable)
            {
                hyperlink.Click += HyperlinkOnClick;
            }
            else
            {
                hyperlink.Click -= HyperlinkOnClick;
            }
        }

        private static void HyperlinkOnClick(object sender, RoutedEventArgs e)
        {
            if (sender is Hyperlink h)
            {
                // Only absolute URIs whose scheme starts with "http" (http or https) are opened;
                // relative links and other schemes do nothing.
                if (h.NavigateUri?.IsAbsoluteUri == true &&
                    h.NavigateUri?.Scheme?.StartsWith("http") == true)
                {
                    // UseShellExecute makes the operating system open the URL with its default
                    // handler instead of treating it as an executable path.
                    Process.Start(new ProcessStartInfo(h.NavigateUri.ToString()) { UseShellExecute = true });
                }
            }
        }
    }
}
