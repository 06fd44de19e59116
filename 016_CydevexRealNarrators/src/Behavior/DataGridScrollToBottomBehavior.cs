/*
 * Keeps a DataGrid scrolled to its last row as its items change. On attach it listens to the
 * grid's item collection. On each change, unless the mouse pointer is over the grid, it walks the
 * visual tree to find the grid's ScrollViewer and scrolls it to the bottom. Failures are logged
 * rather than thrown.
 */
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;
using NLog;

namespace Cydevex.RealNarrators.Behavior
{
    internal class DataGridScrollToBottomBehavior : Behavior<DataGrid>
    {
        private readonly ILogger _logger;

        public DataGridScrollToBottomBehavior()
        {
            _logger = LogManager.GetCurrentClassLogger();
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            // DataGrid.Items is an ItemCollection, which raises CollectionChanged for changes made
            // through it or through its ItemsSource.
            if (AssociatedObject.Items is INotifyCollectionChanged incc)
                incc.CollectionChanged += InccOnCollectionChanged;
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject.Items is INotifyCollectionChanged incc)
                incc.CollectionChanged -= InccOnCollectionChanged;

            base.OnDetaching();
        }

        private void InccOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Skipping while the pointer is over the grid leaves the view where the user has
            // scrolled to.
            if (!AssociatedObject.IsMouseOver)
                ToBottom2();
        }

        private void InpropOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!AssociatedObject.IsMouseOver)
                ToBottom2();
        }

        private void ToBottom()
        {
            try
            {
                var count = AssociatedObject.Items.Count - 1;

                if (count >= 0)
                {
                    var item = AssociatedObject.Items[count];

                    AssociatedObject.ScrollIntoView(item);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }

        private void ToBottom2()
        {
            try
            {
                // The search runs on every change. A null result means no ScrollViewer exists yet,
                // and then nothing scrolls.
                var scrollViewer = GetDescendantByType<ScrollViewer>(AssociatedObject);
                scrollViewer?.ScrollToBottom();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }

        /// <summary>
        /// Depth-first search that returns the first visual whose type is exactly T; subclasses of
        /// T do not match.
        /// </summary>
        private static T GetDescendantByType<T>(Visual element) where T : class
        {
            if (element == null) return default;

            if (element.GetType() == typeof(T)) return element as T;

            T result = default;

            if (element is FrameworkElement fe)
            {
                // Applying the template first creates the template's visual children, so an
                // element not yet rendered still has children to search.
                fe.ApplyTemplate();
            }

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                result = GetDescendantByType<T>(VisualTreeHelper.GetChild(element, i) as Visual);
                if (result != null) break;
            }

            return result;
        }
    }
}
