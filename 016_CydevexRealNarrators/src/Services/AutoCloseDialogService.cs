/*
 * Shows a non-modal message window that its view model closes after the given number of seconds.
 * Show moves the work onto the application's dispatcher, falling back to the calling thread's
 * dispatcher. Its task completes once the window is shown, not when it closes.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Cydevex.RealNarrators.ViewModels;
using Cydevex.RealNarrators.Views;
using NLog;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.Services
{
    internal static class AutoCloseDialogService
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 指定された秒数で閉じるポップアップを表示します。
        /// </summary>
        /// <param name="message"></param>
        /// <param name="showSeconds"></param>
        public static async Task Show(string message, int showSeconds = 10)
        {
            var app = (Application.Current as App);
            var dispatcher = app?.Dispatcher ?? Dispatcher.CurrentDispatcher;
            await dispatcher.InvokeAsync(() => { ShowMessageCore(message, showSeconds); });
        }

        private static void ShowMessageCore(string message, int showSeconds = 10)
        {
            Logger.Info($"{nameof(message)}: {message}, {nameof(showSeconds)}: {showSeconds}");
            var vm = new AutoCloseMessageViewModel(message, TimeSpan.FromSeconds(showSeconds));
            var v = new AutoCloseMessageView();
            v.DataContext = vm;
            var app = (Application.Current as App);
            v.Owner = app?.ActiveWindow();
            // RequestClose goes through the window's dispatcher, so Close runs on the thread that
            // owns the window, whichever thread raised the event.
            vm.RequestClose += (sender, args) => v.Dispatcher.InvokeAsync(() => v.Close());
            // On close, the view model is detached and disposed, so each message window releases
            // its own view model.
            v.Closed += (s, e) =>
            {
                v.DataContext = null;
                vm.Dispose();
            };
            MoveRightBottom(v);
            v.Show();
        }

        private static void MoveRightBottom(AutoCloseMessageView v)
        {
            // Places the window at the screen centre when it first appears.
            v.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }
}
