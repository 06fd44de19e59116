/*
 * Waits until a file can be opened with the requested mode, access and sharing; the open fails
 * while another process holds the file in a conflicting way. Both public methods start a
 * CancellationTokenSource that cancels after the timeout in milliseconds and run the same polling
 * loop, the async one on a thread-pool task. They return true once an open succeeds and false on
 * timeout.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.IO
{
    public static class FileShareHelper
    {
        public static async Task<bool> WaitOtherProcessFileCloseAsync(string file, int timeOut = 5000,
            FileMode fileMode = FileMode.Open, FileAccess fileAccess = FileAccess.ReadWrite,
            FileShare fileShare = FileShare.None)
        {
            // A missing file throws instead of returning false, and it does so before the timer
            // starts.
            if (!File.Exists(file)) throw new FileNotFoundException();

            var timeOutSource = new CancellationTokenSource();
            timeOutSource.CancelAfter(timeOut);
            try
            {
                // If the token is already cancelled before the task starts, Task.Run throws, and
                // the catch below turns that into false.
                return await Task.Run(() =>
                    WaitOtherProcessFileCloseCore(file, fileMode, fileAccess, fileShare, timeOutSource.Token),
                    timeOutSource.Token);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                timeOutSource.Dispose();
            }
        }

        public static bool WaitOtherProcessFileClose(string file, int timeOut = 1000,
            FileMode fileMode = FileMode.Open, FileAccess fileAccess = FileAccess.ReadWrite,
            FileShare fileShare = FileShare.None)
        {
            if (!File.Exists(file)) throw new FileNotFoundException();

            var timeOutSource = new CancellationTokenSource();
            timeOutSource.CancelAfter(timeOut);
            try
            {
                return WaitOtherProcessFileCloseCore(file, fileMode, fileAccess, fileShare, timeOutSource.Token);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                timeOutSource.Dispose();
            }
        }

        /// <summary>
        /// Retries File.Open with no delay after each failure until an open succeeds or the token
        /// is cancelled. Every exception, such as access denied or the file vanishing, is swallowed
        /// and retried. The handle is closed at once, so the file is free again when true is
        /// returned.
        /// </summary>
        private static bool WaitOtherProcessFileCloseCore(string file, FileMode fileMode, FileAccess fileAccess,
            FileShare fileShare, CancellationToken token)
        {
            bool isFinished = false;
            while (isFinished == false)
            {
                if (token.IsCancellationRequested)
                {
                    return false;
                }

                try
                {
                    using (File.Open(file, fileMode, fileAccess, fileShare))
                    {
                        isFinished = true;
                    }
                }
                catch (Exception)
                {
                }
            }

            return isFinished;
        }
    }
}
