/*
 * Keeps at most one notification window per service, owned by the main view, and mirrors its
 * visibility into IsOpen. The window is bound to one view model resolved once in the constructor.
 * Open creates the window on first use or shows a hidden one again. Once the window really closes,
 * its handlers are removed and the next Open builds a new one.
 */
using System;
using System.Reactive.Disposables;
using System.Windows;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Views;
using Cydevex.RealNarrators.ViewModels;
using Unity;

namespace Cydevex.RealNarrators.Services
{
    internal class NotificationDialogService : IDisposable
    {
        /// <summary>
        /// True while the notification window is visible, false after it hides or closes; starts
        /// false.
        /// </summary>
        public ReactiveProperty<bool> IsOpen { get; }

        private readonly CompositeDisposable d = new CompositeDisposable();
        private readonly IUnityContainer _container;
        private readonly MainView _mainView;
        private readonly ILogger _logger;

        private readonly NotificationViewModel _vm;
        /// <summary>
        /// Null until the first Open, and null again after the window's Closed event.
        /// </summary>
        private NotificationView CurrentView { get; set; }

        public NotificationDialogService(IUnityContainer container, MainView mainView, ILogger logger)
        {
            this._container = container;
            this._mainView = mainView;
            this._logger = logger;
            this._vm = container.Resolve<NotificationViewModel>();
            this.IsOpen = new ReactiveProperty<bool>().AddTo(d);
        }

        public void Open()
        {
            // A null view counts as hidden, so this guard skips only when a window is already on
            // screen.
            if ((CurrentView?.Visibility ?? Visibility.Hidden) == Visibility.Visible)
            {
                _logger.Trace($"Skip : (CurrentView?.Visibility ?? Visibility.Hidden) == Visibility.Visible");
                return;
            }

            if (CurrentView == null)
            {
                _logger.Trace($"Create notify window : CurrentView == null");
                CreateWindow();
                CurrentView.Show();
            }
            else
            {
                _logger.Trace($"Reopen notify window");

                // A window that was only hidden is reused rather than rebuilt.
                CurrentView.Show();
            }
        }

        public void Dispose()
        {
            if (CurrentView != null) CurrentView.DisableClosing = false;
            d.Dispose();
        }

        private void CreateWindow()
        {
            CurrentView = _container.Resolve<NotificationView>();

            CurrentView.Owner = _mainView;
            // Every window this service creates shares the same view model, so its content carries
            // over after a close and reopen.
            CurrentView.DataContext = _vm;
            CurrentView.IsVisibleChanged += IsVisibleChanged;
            CurrentView.Closed += Closed;

            _logger.Trace("Notify window created.");
        }

        private void IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var win = (Window)sender;
            _logger.Trace($"Visibility chanegd : {win.Visibility}.");
            this.IsOpen.Value = win.IsVisible;
        }

        private void Closed(object sender, EventArgs args)
        {
            var win = (Window)sender;
            _logger.Trace($"Window closed : {win.Visibility}.");

            // Unhooking both handlers before dropping the reference means a closed window no
            // longer updates IsOpen.
            win.IsVisibleChanged -= IsVisibleChanged;
            win.Closed -= Closed;

            this.IsOpen.Value = false;
            CurrentView = null;
        }
    }
}
