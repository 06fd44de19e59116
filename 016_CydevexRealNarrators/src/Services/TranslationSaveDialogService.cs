/*
 * Shows the translation saving window and returns its view model's Result once the window's
 * callback has run, using a TaskCompletionSource to pass the value from the callback to the
 * caller.
 */
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.TranslationSaving;
using Cydevex.RealNarrators.ViewModels;
using Cydevex.RealNarrators.Views;

namespace Cydevex.RealNarrators.Services
{
    internal static class TranslationSaveDialogService
    {
        private static readonly ILogger _logger;

        /// <summary>
        /// The static constructor runs once, before first use, and creates the class logger.
        /// </summary>
        [Unity.InjectionConstructor]
        static TranslationSaveDialogService()
        {
            _logger = LogManager.GetCurrentClassLogger();
        }

        public static async Task<TranslationSavingInfo> Select()
        {
            // The window callback completes this source, and the final await waits for that
            // completion.
            var source = new TaskCompletionSource<TranslationSavingInfo>();
            await GenericWindowService.ShowWindow(
                (TranslationSavingView v, TranslationSavingViewModel vm) => { source.SetResult(vm.Result); },
                GenericWindowService.ParentWindow.ActiveWindow
            );

            return await source.Task.ConfigureAwait(false);
        }
    }
}
