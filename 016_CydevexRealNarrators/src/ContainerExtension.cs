/*
 * Builds the main window from the Unity container by resolving the view model and the view,
 * setting the view model as the view's DataContext, and returning the window without showing it.
 */
using Cydevex.RealNarrators.ViewModels;
using Cydevex.RealNarrators.ViewModels.Main;
using Cydevex.RealNarrators.Views;
using System.Windows;
using Unity;

namespace Cydevex.RealNarrators
{
    public static class ContainerExtension
    {
        public static Window GetMainWindow(this IUnityContainer self)
        {
            var vm = self.Resolve<MainViewModel>();
            var mv = self.Resolve<MainView>();
            mv.DataContext = vm;
            return mv;
        }
    }
}
