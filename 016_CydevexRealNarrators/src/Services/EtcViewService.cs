/*
 * Gathers the main window's miscellaneous actions. It shows a file's property window or the about
 * window, opens a presentation in PowerPoint, and hands Explorer, the manual or the website to the
 * shell as separate processes. Windows come from the Unity container. Most shell launches log
 * their target path or URL first.
 */
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Threading;
using Microsoft.Win32;
using NLog;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.Views;
using Unity;

namespace Cydevex.RealNarrators.Services
{
    internal class EtcViewService
    {
        private readonly IUnityContainer _container;
        private readonly PptApplication _pptApplication;
        private readonly Properties.Settings _settings;
        private readonly MainView _mainView;
        private readonly NLog.ILogger _logger;

        public EtcViewService(PptApplication pptApplication, Properties.Settings settings, MainView mainView, IUnityContainer container, NLog.ILogger logger)
        {
            _container = container;
            _logger = logger;
            _pptApplication = pptApplication;
            _settings = settings;
            _mainView = mainView;
        }

        /// <summary>
        /// A null file is ignored. Otherwise the property window is built on the main view's
        /// dispatcher, so callers may be on any thread. The task completes once the window is
        /// shown, not when it closes.
        /// </summary>
        public async Task ShowProperty(RnFile file)
        {
            if (file == null)
            {
                return;
            }

            await this._mainView.Dispatcher.InvokeAsync(() => ShowCore(file));
        }

        public void OpenPowerPoint(RnFile rnFile)
        {
            // A missing file returns silently, so no PowerPoint show starts for a stale entry.
            if (!File.Exists(rnFile.FullPath))
            {
                return;
            }
            _pptApplication.OpenShow(rnFile.FullPath);
        }

        public void OpenExplorer(RnFile rnFile)
        {
            // The "/select," switch opens the folder holding the file with the file highlighted.
            // The quotes keep a path with spaces as one argument.
            Process.Start("explorer.exe", "/select,\"" + rnFile.FullPath + "\"");
        }

        public void ShowHelp()
        {
            var path = IO.FileSourceTypeHelper.Combine(_settings.ManualBase, _settings.Manual);
            _logger.Debug("Manual path is " + path + ".");

            // The manual opens in the shell's default program for its file type, and only if it
            // exists. Otherwise only the debug log records the attempt.
            if (File.Exists(path))
            {
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
        }
        public void ShowVersion()
        {
            var view = _container.Resolve<AboutView>();
            var vm = _container.Resolve<ViewModels.AboutViewModel>();

            view.DataContext = vm;
            view.Show();
        }

        public void ShowWebsite()
        {
            _logger.Debug("WebSite Url is " + _settings.WebSiteUrl + ".");
            Process.Start(new ProcessStartInfo(_settings.WebSiteUrl) { UseShellExecute = true });
        }

        public void OpenExeFolder()
        {
            _logger.Debug("Opening " + DirectoryService.ExeDirectory.FullName + ".");
            Process.Start("explorer.exe", "\"" + DirectoryService.ExeDirectory.FullName + "\"");
        }

        public void OpenRoamingFolder()
        {
            _logger.Debug("Opening " + DirectoryService.RoamingDirectory.FullName + ".");
            Process.Start("explorer.exe", "\"" + DirectoryService.RoamingDirectory.FullName + "\"");
        }

        public void OpenLocalFolder()
        {
            _logger.Debug("Opening " + DirectoryService.LocalDirectory.FullName + ".");
            Process.Start("explorer.exe", "\"" + DirectoryService.LocalDirectory.FullName + "\"");
        }

        public void OpenTempFolder()
        {
            _logger.Debug("Opening " + DirectoryService.TempDirectory.FullName + ".");
            Process.Start("explorer.exe", "\"" + DirectoryService.TempDirectory.FullName + "\"");
        }

        private void ShowCore(RnFile file)
        {
            // Each call opens a new modeless window owned by the main view, so several property
            // windows can be open at once.
            var view = new FilePropertyView();
            var vm = _container.Resolve<ViewModels.FilePropertyViewModel>();

            vm.SelectedFile.Value = file;
            view.DataContext = vm;
            view.Owner = _mainView;
            view.Show();
        }
    }
}
