/*
 * Opens the video joiner tool window through GenericWindowService, with the active window as
 * parent and null as the first argument, and returns that call's task unchanged.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using Unity;
using NLog;
using System.Threading.Tasks;
using Cydevex.RealNarrators.Views;
using Cydevex.RealNarrators.ViewModels;

namespace Cydevex.RealNarrators.Services
{
    internal class AppendixToolViewService
    {
        private readonly IUnityContainer _container;
        private readonly ILogger _logger;

        [InjectionConstructor]
        public AppendixToolViewService(IUnityContainer container)
        {
            _container = container;
            _logger = LogManager.GetCurrentClassLogger();
        }

        public Task OpenVideoJoiner()
        {
            return GenericWindowService.ShowWindow<VideoJoinerView, VideoJoinerViewModel>(null, GenericWindowService.ParentWindow.ActiveWindow);
        }
    }
}
