/*
 * Opens the Azure key window with the active window as parent, but only when translation is
 * enabled. Otherwise the returned task completes at once without showing anything.
 */
using NLog;
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.ViewModels;
using Cydevex.RealNarrators.Views;
using System.Threading.Tasks;
using Unity;

namespace Cydevex.RealNarrators.Services
{
    internal class AzureKeyDialogService
    {
        private readonly MainView _mainView;
        private readonly IUnityContainer _container;
        private readonly ILogger _logger;

        public AzureKeyDialogService(MainView mainView, IUnityContainer container, ILogger logger)
        {
            _mainView = mainView;
            _container = container;
            _logger = logger;
        }

        public async Task ShowAsync()
        {
            if (!TranslationModule.EnableTranslation)
            {
                return;
            }

            await GenericWindowService.ShowWindow<AzureKeyView, AzureKeyViewModel>(null, GenericWindowService.ParentWindow.ActiveWindow).ConfigureAwait(false);
        }
    }
}
