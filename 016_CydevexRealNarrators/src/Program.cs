/*
 * Starts the application: holding Ctrl+Shift at launch selects force-debug logging. Logging starts
 * before anything else, then an already running instance is woken and this one exits, or App runs
 * and the temporary directory is removed afterwards.
 */
namespace Cydevex.RealNarrators;

using System;
using Cydevex.RealNarrators.Shared;
using Cydevex.RealNarrators.Utils;
using System.Windows.Input;

/// <summary>
/// Mainプログラムクラス.
/// </summary>
internal class Program
{
    /// <summary>
    /// Windowsプログラム Main 関数.
    /// </summary>
    [STAThread]
    public static void Main()
    {
        // Must come before AppLog.Initialize, because the key state picks the log levels.
        bool debug = DebugKey();
        AppLog.Initialize(debug);
        var logger = NLog.LogManager.GetCurrentClassLogger();
        logger.Trace("Logging started.");
        logger.Info(new NLog.LogMessageGenerator(CompileConstans.GetOptions));
        logger.Info($"Force debug mode = {debug}.");
        try
        {
            using var sa = new SingleApp();
            if (sa.CheckAppInstance())
            {
                logger.Info("Rn3 available. exit...");
                sa.WakeupWindow();
                return;
            }

            using (var app = new App())
            {
                app.ForceDebugMode = debug;
                app.Run();
            }

            // Runs only after App.Run returns; a failure is logged as an error and does not reach
            // the outer handler.
            try
            {
                DirectoryService.DeleteTempDirectory();
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }
        catch (Exception ex)
        {
            logger.Fatal(ex);
            // Logged as Fatal first so the crash reaches the log files.
            throw;
        }
    }

    /// <summary>
    /// Needs a Ctrl and a Shift key down together; Ctrl alone returns false.
    /// </summary>
    private static bool DebugKey()
    {
        bool ctrl = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
        bool shift = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
        return ctrl && shift;
    }
}
