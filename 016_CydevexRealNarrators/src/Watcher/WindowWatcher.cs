/*
 * Follows a window, given by its handle, through UI Automation and publishes its bounds and
 * visibility as reactive properties. WatchWindow climbs from the handle's element to a near-top
 * ancestor and subscribes to that ancestor's bounding-rectangle, offscreen and visual-state
 * changes. PropertyChanged turns those events into values for ParentWindowPosition and Showing.
 * Handlers are cleared with Automation.RemoveAllEventHandlers, which drops every UI Automation
 * handler the process registered, not only this instance's. This happens on a zero handle, on a
 * resubscribe, on failure and in Dispose.
 */
using NLog;
using Reactive.Bindings.Extensions;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;

namespace Cydevex.RealNarrators.Watcher
{
    internal sealed class WindowWatcher : IDisposable
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Owns the three reactive properties so that Dispose releases them together.
        /// </summary>
        private readonly CompositeDisposable d = new CompositeDisposable();

        private readonly Reactive.Bindings.ReactivePropertySlim<IntPtr> _hwnd;
        private readonly Reactive.Bindings.ReactivePropertySlim<Rect> _parentWindowPosition;
        private readonly Reactive.Bindings.ReactivePropertySlim<bool> _showing;

        public WindowWatcher()
        {
            this._hwnd = new Reactive.Bindings.ReactivePropertySlim<IntPtr>().AddTo(this.d);
            var screenSize = new Size(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
            // Until the first bounds event arrives, the position is the whole primary screen from
            // (0,0), and Showing starts true.
            this._parentWindowPosition = new Reactive.Bindings.ReactivePropertySlim<Rect>(new Rect(new Point(0, 0), screenSize)).AddTo(this.d);
            this._showing = new Reactive.Bindings.ReactivePropertySlim<bool>(true).AddTo(this.d);
        }

        public Reactive.Bindings.IReadOnlyReactiveProperty<IntPtr> Hwnd => this._hwnd;
        public Reactive.Bindings.IReadOnlyReactiveProperty<Rect> ParentWindowPosition => this._parentWindowPosition;
        public Reactive.Bindings.IReadOnlyReactiveProperty<bool> Showing => this._showing;

        public void WatchWindow(IntPtr hwnd)
        {
            this._hwnd.Value = hwnd;
            // A zero handle stops watching. Hwnd is still published as zero, and the last position
            // and visibility values are left unchanged.
            if (hwnd == IntPtr.Zero)
            {
                Automation.RemoveAllEventHandlers();
            }
            else
            {
                try
                {
                    var slideShowPane = AutomationElement.FromHandle(hwnd);
                    var parent = FindWindow(slideShowPane);
                    if (parent != null)
                    {
                        // Clearing first keeps at most one window subscribed across repeated
                        // calls. If FindWindow returns null, this block is skipped and any earlier
                        // subscription stays in place.
                        Automation.RemoveAllEventHandlers();
                        Automation.AddAutomationPropertyChangedEventHandler(parent, TreeScope.Element,
                                PropertyChanged,
                                AutomationElement.BoundingRectangleProperty,
                                AutomationElement.IsOffscreenProperty,
                                WindowPattern.WindowVisualStateProperty);
                    }
                }
                catch (Exception ex)
                {
                    this._logger.Error(ex);
                    Automation.RemoveAllEventHandlers();
                }
            }
        }

        public void Dispose()
        {
            try
            {
                Automation.RemoveAllEventHandlers();
            }
            catch (Exception ex)
            {
                this._logger.Error(ex);
            }

            d.Dispose();
        }

        /// <summary>
        /// Returns the ancestor whose grandparent is missing, which is the child of the tree root.
        /// For pane → frame → desktop, the first pass sees grandparent desktop and moves to frame.
        /// The next pass finds the desktop has no parent and returns frame. A pane with no parent
        /// is returned itself. After 16 steps the current candidate is returned, and on any
        /// exception the method logs it and returns null.
        /// </summary>
        private AutomationElement FindWindow(AutomationElement slideShowPane)
        {
            try
            {
                var walker = TreeWalker.ControlViewWalker;
                var candidate = slideShowPane;
                foreach (var i in Enumerable.Range(0, 16))
                {
                    var parent = walker.GetParent(candidate);
                    if (parent == null)
                    {
                        return candidate;
                    }

                    var grand_parent = walker.GetParent(parent);
                    if (grand_parent == null)
                    {
                        return candidate;
                    }

                    candidate = parent;
                }
                return candidate;
            }
            catch (Exception ex)
            {
                this._logger.Error(ex);
                return null;
            }
        }

        private void PropertyChanged(object sender, AutomationPropertyChangedEventArgs e)
        {
            // One handler serves all three subscribed properties, so it branches on property Id.
            // Values of an unexpected type are ignored.
            if (e.Property.Id == AutomationElement.BoundingRectangleProperty.Id)
            {
                try
                {
                    var newValue = e.NewValue;
                    if (newValue is Rect position)
                    {
                        this._parentWindowPosition.Value = position;
                    }
                }
                catch (Exception ex)
                {
                    this._logger.Error(ex);
                }
            }
            else if (e.Property.Id == AutomationElement.IsOffscreenProperty.Id)
            {
                try
                {
                    var newValue = e.NewValue;
                    if (newValue is bool isOffscreen)
                    {
                        // Showing is the inverse of IsOffscreen.
                        this._showing.Value = !isOffscreen;
                    }
                }
                catch (Exception ex)
                {
                    this._logger.Error(ex);
                }
            }
            else if (e.Property.Id == WindowPattern.WindowVisualStateProperty.Id)
            {
                var newValue = e.NewValue;
                if (newValue is WindowVisualState state)
                {
                    try
                    {
                        // On a visual-state change, the bounds are reread live from the sender.
                        // When the state is Maximized they are then overwritten with
                        // SystemParameters.WorkArea, so a maximized window reports the work area.
                        if (sender is AutomationElement slideShowPane)
                        {
                            try
                            {
                                this._parentWindowPosition.Value = slideShowPane.Current.BoundingRectangle;
                            }
                            catch (Exception ex)
                            {
                                this._logger.Error(ex);
                            }
                        }

                        if (state == WindowVisualState.Maximized)
                        {
                            this._parentWindowPosition.Value = SystemParameters.WorkArea;
                        }
                    }
                    catch (Exception ex)
                    {
                        this._logger.Error(ex);
                    }
                }
            }
        }
    }
}
