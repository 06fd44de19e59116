/*
 * Opens the file property window owned by the main view, with a
 * PresentationSlideShowSettingViewModel from the container as its DataContext. Show runs on the
 * main view's dispatcher. Because the window is shown modelessly, the returned task completes once
 * the window is open, not when it closes.
 */
using NLog;
using Cydevex.RealNarrators.ViewModels.Main;
using Cydevex.RealNarrators.Views;
using System.Threading.Tasks;
using Unity;

namespace Cydevex.RealNarrators.Services
{
    class PropertyDialogService
    {
        private readonly MainView _mainView;
        private readonly IUnityContainer _unityContainer;
        private readonly ILogger _logger;

        /// <summary>
        /// InjectionConstructor tells Unity to use this constructor when it resolves the service.
        /// </summary>
        [InjectionConstructor]
        public PropertyDialogService(MainView mainView,IUnityContainer unityContainer,ILogger logger)
        {
            _mainView = mainView;
            _unityContainer = unityContainer;
            _logger = logger;
        }
        
        public async Task Show()
        {
            await _mainView.Dispatcher.InvokeAsync(ShowCore);
        }
        
        private void ShowCore()
        {
            var vm = _unityContainer.Resolve<PresentationSlideShowSettingViewModel>();

            var dialog = new FilePropertyView
            {
                DataContext = vm,
                Owner = _mainView,
            };
            dialog.Show();
        }
    }
}
