/*
 * The WPF application (plain C#: an App.xaml would generate a second Main beside Program.Main).
 * On start-up it shows a small splash window with BootStrap's progress messages and runs
 * BootStrap.Initialize; the program shuts down when that returns false, else the main window is
 * shown and closing it ends the program. Terminater saves the settings and the default playlist
 * on exit, but only after a complete start (a failed start must not overwrite the playlist).
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace Cydevex.RealNarrators
{
    public class App : Application, IDisposable
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private bool _started;

        public App()
        {
            Container = new UnityContainer();
        }

        /// <summary>True when Ctrl+Shift was held at start (Program.DebugKey).</summary>
        public bool ForceDebugMode { get; set; }

        public IUnityContainer Container { get; }

        /// <summary>The active window of this application, else the main window.</summary>
        public Window ActiveWindow()
        {
            return Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? MainWindow;
        }

        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Dialogs are shown during start-up before any main window: closing them must not end
            // the program.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            var (splash, message) = CreateSplash();
            MainWindow = splash;
            splash.Show();
            EventHandler<BootStrapProgressEventArgs> onProgress = (s, args) => Dispatcher.InvokeAsync(() => message.Text = args.Message);
            BootStrap.Progress += onProgress;
            try
            {
                if (!await BootStrap.Initialize(Container))
                {
                    Logger.Info("Initialization stopped. Shutdown.");
                    Shutdown();
                    return;
                }

                var mainWindow = Container.GetMainWindow();
                MainWindow = mainWindow;
                ShutdownMode = ShutdownMode.OnMainWindowClose;
                _started = true;
                mainWindow.Show();
            }
            catch (Exception ex)
            {
                Logger.Fatal(ex);
                Shutdown();
            }
            finally
            {
                BootStrap.Progress -= onProgress;
                splash.Close();
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (_started)
            {
                try
                {
                    Terminater.Terminate(Container);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }
            base.OnExit(e);
        }

        public void Dispose()
        {
            Container.Dispose();
        }

        private static (Window, TextBlock) CreateSplash()
        {
            var message = new TextBlock
            {
                Margin = new Thickness(16),
                VerticalAlignment = VerticalAlignment.Center,
                TextWrapping = TextWrapping.Wrap,
            };
            var splash = new Window
            {
                Title = Assembly.GetExecutingAssembly().GetName().Name,
                Content = message,
                Width = 400,
                Height = 120,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                BorderBrush = SystemColors.ActiveBorderBrush,
                BorderThickness = new Thickness(1),
            };
            return (splash, message);
        }
    }
}
