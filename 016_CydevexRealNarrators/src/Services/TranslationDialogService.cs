/*
 * Opens the translation dictionary window as a modal dialog owned by the main view, resolving both
 * the view and its view model from the Unity container, but only when translation is enabled.
 */
using System.Runtime.CompilerServices;
using NLog;
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.ViewModels;
using Cydevex.RealNarrators.Views;
using Unity;

namespace Cydevex.RealNarrators.Services
{
    internal class TranslationDialogService
    {
        private readonly IUnityContainer _container;
        private readonly MainView _view;
        private readonly ILogger _logger;


        public TranslationDialogService(IUnityContainer container, MainView view, ILogger logger)
        {
            _container = container;
            _view = view;
            _logger = logger;
        }

        public void ShowDictionary()
        {
            // When translation is off, the method returns without showing anything.
            if (!TranslationModule.EnableTranslation)
            {
                return;
            }

            // The view model is disposed after ShowDialog returns; the view itself is not disposed
            // here.
            using (var vm = _container.Resolve<TranslationDictionaryViewModel>())
            {
                var v = _container.Resolve<TranslationDictionaryView>();
                v.Owner = _view;
                v.DataContext = vm;
                v.ShowDialog();
            }
        }
    }
}
