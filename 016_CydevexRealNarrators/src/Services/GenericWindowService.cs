/*
 * Opens any view and view-model pair resolved from the application's Unity container, either
 * modeless or as a modal dialog. Work always runs on the application dispatcher, so callers on any
 * thread may use it. Both paths set the view model as DataContext, pick the owner from the active
 * or main window, and run a callback when the window closes. Failures are logged and swallowed:
 * ShowWindow shows nothing and ShowDialog returns null.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using NLog;
using Unity;

namespace Cydevex.RealNarrators.Services
{
    internal static class GenericWindowService
    {
        /// <summary>
        /// Chooses which window owns the new view; any other value falls back to the active window.
        /// </summary>
        internal enum ParentWindow
        {
            ActiveWindow,
            MainWindow
        }

        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public static async Task ShowWindow<TView, TViewModel>(Action<TView, TViewModel> action = null, ParentWindow parent = ParentWindow.ActiveWindow)
            where TView : Window
            where TViewModel : class
        {
            // The task finishes once the window is shown; the action runs later, when the window
            // closes.
            await Application.Current.Dispatcher.InvokeAsync(() => ShowWindowCore<TView, TViewModel>(action, parent));
        }

        public static async Task<bool?> ShowDialog<TView, TViewModel>(Action<TView, TViewModel> configure, Action<TView, TViewModel> action, ParentWindow parent = ParentWindow.ActiveWindow)
            where TView : Window
            where TViewModel : class
        {
            // The task finishes only after the dialog closes, because ShowDialog runs a nested
            // message loop inside the dispatcher call. Its value is the window's DialogResult.
            return await Application.Current.Dispatcher.InvokeAsync(() => ShowDialogCore<TView, TViewModel>(configure, action, parent));
        }

        private static void ShowWindowCore<TView, TViewModel>(Action<TView, TViewModel> action, ParentWindow parent)
            where TView : Window
            where TViewModel : class
        {
            TView view;
            TViewModel viewModel;

            try
            {
                // The container lives on the App class, so an Application of another type cannot
                // resolve views. That case is logged and thrown, then caught below.
                var app = Application.Current as App;

                if (app == null)
                {
                    _logger.Error("app is null");
                    throw new InvalidOperationException();
                }

                view = app.Container.Resolve<TView>();
                viewModel = app.Container.Resolve<TViewModel>();
                view.DataContext = viewModel;

                switch (parent)
                {
                    case ParentWindow.ActiveWindow:
                        view.Owner = app.ActiveWindow();
                        break;
                    case ParentWindow.MainWindow:
                        view.Owner = app.MainWindow;
                        break;
                    default:
                        view.Owner = app.ActiveWindow();
                        break;
                }

                // The lambda captures view and view model, so the callback gets the same instances
                // after closing; a null action is skipped.
                view.Closed += (sender, args) => action?.Invoke(view, viewModel);
                view.Show();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, $"Failed open window. View = {typeof(TView)}. ViewModel = {typeof(TViewModel)}");
            }
        }

        private static bool? ShowDialogCore<TView, TViewModel>(Action<TView, TViewModel> configure, Action<TView, TViewModel> onClosed, ParentWindow parent)
            where TView : Window
            where TViewModel : class
        {
            TView view;
            TViewModel viewModel;

            try
            {
                var app = Application.Current as App;

                if (app == null)
                {
                    _logger.Error("app is null");
                    throw new InvalidOperationException();
                }

                view = app.Container.Resolve<TView>();
                viewModel = app.Container.Resolve<TViewModel>();

                view.DataContext = viewModel;

                switch (parent)
                {
                    case ParentWindow.ActiveWindow:
                        view.Owner = app.ActiveWindow();
                        break;
                    case ParentWindow.MainWindow:
                        view.Owner = app.MainWindow;
                        break;
                    default:
                        view.Owner = app.ActiveWindow();
                        break;
                }

                view.Closed += (sender, args) => onClosed?.Invoke(view, viewModel);
                // configure runs after the owner and Closed handler are set but before the dialog
                // appears, so it can prepare window or view-model state for display.
                configure?.Invoke(view, viewModel);

                return view.ShowDialog();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, $"Failed open window. View = {typeof(TView)}. ViewModel = {typeof(TViewModel)}");
                // default of bool? is null.
                return default;
            }
        }
    }
}
