/*
 * Clamps saved window bounds in place, so a restored window fits the primary screen, keeps a
 * minimum size, and leaves part of itself on the virtual screen. The steps run in order: first
 * shrink to the primary screen, then enforce 480 by 360, then bound Left and Top.
 */
using NLog;
using System.Windows;

namespace Cydevex.RealNarrators.Utils
{
    internal static class WindowSizeUtility
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// ウィンドウ位置を画面内に収める。
        /// </summary>
        /// <param name="windowSettings"></param>
        public static void FixWindowSize(Properties.WindowSettings windowSettings)
        {
            _logger.Info("Primary screen size: width {0} height {1}", SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
            if (windowSettings.Width > SystemParameters.PrimaryScreenWidth)
            {
                _logger.Info("Saved width {0} > screen width {1}", windowSettings.Width, SystemParameters.PrimaryScreenWidth);

                // Oversized width is cut to the screen width and the window moves to the left
                // edge. For example, 2500 on a 1920-wide screen becomes 1920 at Left 0. The cast
                // drops any fractional part of the size.
                windowSettings.Width = (int)SystemParameters.PrimaryScreenWidth;
                windowSettings.Left = 0;
            }

            if (windowSettings.Height > SystemParameters.PrimaryScreenHeight)
            {
                _logger.Info("Saved height {0} > screen height {1}", windowSettings.Height, SystemParameters.PrimaryScreenHeight);
                windowSettings.Height = (int)SystemParameters.PrimaryScreenHeight;
                windowSettings.Top = 0;
            }

            _logger.Info("Virtual screen size: width {0} height {1}", SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);

            // The minimum runs after the screen clamp, so it wins: on a primary screen narrower
            // than 480, the width still ends at 480.
            if (windowSettings.Width < 480)
            {
                _logger.Info("Saved width {0} < 480", windowSettings.Width);
                windowSettings.Width = 480;
            }

            if (windowSettings.Height < 360)
            {
                _logger.Info("Saved height {0} < 360", windowSettings.Height);
                windowSettings.Height = 360;
            }

            // Left may sit at most 120 past the left edge and at most the virtual width minus 120.
            // For example, with a 3840-wide virtual screen, Left 3800 becomes 3720, which keeps
            // 120 of the window's minimum 480 width inside.
            if (windowSettings.Left < -120)
            {
                _logger.Info("Saved left {0} < -120", windowSettings.Left);
                windowSettings.Left = -120;
            }

            if (windowSettings.Left > SystemParameters.VirtualScreenWidth - 120)
            {
                _logger.Info("Saved left {0} > virtual width {1} -120", windowSettings.Left, SystemParameters.VirtualScreenWidth);
                windowSettings.Left = (int)(SystemParameters.VirtualScreenWidth - 120);
            }

            // Top follows the same rule with 60. For example, with a virtual height of 1080, Top
            // 1100 becomes 1020, and Top -90 becomes -60.
            if (windowSettings.Top < -60)
            {
                _logger.Info("Saved top {0} < -60", windowSettings.Top);
                windowSettings.Top = -60;
            }

            if (windowSettings.Top > SystemParameters.VirtualScreenHeight - 60)
            {
                _logger.Info("Saved top {0} > virtual height {1} -60", windowSettings.Top, SystemParameters.VirtualScreenHeight);
                windowSettings.Top = (int)(SystemParameters.VirtualScreenHeight - 60);
            }
        }
    }
}
