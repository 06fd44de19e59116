/*
 * Finds a running PowerPoint (POWERPNT) at start-up and ends it as BootStrap.CheckPowerPoint asks:
 * a polite close of its main window, waiting for the user to close it, or killing the process.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace Cydevex.RealNarrators.Utility
{
    internal static class PowerPointProcessFinder
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// How long a polite close may take before it counts as failed (PowerPoint may be asking
        /// the user to save).
        /// </summary>
        private static readonly TimeSpan CloseTimeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Returns the process id of a running PowerPoint, or null when none runs.
        /// </summary>
        public static int? GetPowerPoint()
        {
            var processes = Process.GetProcessesByName("POWERPNT");
            try
            {
                return processes.FirstOrDefault()?.Id;
            }
            finally
            {
                foreach (var p in processes)
                {
                    p.Dispose();
                }
            }
        }

        /// <summary>
        /// Asks PowerPoint to close its main window and waits a little.
        /// </summary>
        /// <returns>True when the process has ended.</returns>
        public static bool ClosePowerPoint(int processId)
        {
            using var process = Find(processId);
            if (process == null)
            {
                return true;
            }

            try
            {
                if (!process.CloseMainWindow())
                {
                    Logger.Info("PowerPoint has no main window to close.");
                    return false;
                }

                return process.WaitForExit((int)CloseTimeout.TotalMilliseconds);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return process.HasExited;
            }
        }

        /// <summary>
        /// Waits until the user has closed PowerPoint.
        /// </summary>
        public static void WaitExitPowerPoint(int processId)
        {
            using var process = Find(processId);
            process?.WaitForExit();
        }

        /// <summary>
        /// Ends PowerPoint without asking.
        /// </summary>
        public static void KillPowerPoint(int processId)
        {
            using var process = Find(processId);
            if (process == null)
            {
                return;
            }

            process.Kill();
            process.WaitForExit();
        }

        private static Process Find(int processId)
        {
            try
            {
                return Process.GetProcessById(processId);
            }
            catch (ArgumentException)
            {
                // The process has already ended.
                return null;
            }
        }
    }
}
