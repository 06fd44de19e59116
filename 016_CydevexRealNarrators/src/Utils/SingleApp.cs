/*
 * Detects a second running copy of the application through a named mutex and brings the other
 * copy's main window to the front. CheckAppInstance must be called first: it tries to take the
 * mutex without waiting, and Dispose releases the mutex only if that attempt succeeded.
 * WakeupWindow finds the other window by process name and then restores and activates it through
 * user32.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace Cydevex.RealNarrators.Utils
{
    public class SingleApp : IDisposable
    {
        private static class NativeMethods
        {
            public const Int32 SW_RESTORE = 9;
            [DllImport("user32.dll")]
            public static extern bool IsIconic(IntPtr hWnd);
            
            [DllImport("user32.dll")]
            public static extern bool SetForegroundWindow(IntPtr hWnd);
            [DllImport("user32.dll")]
            public static extern bool ShowWindowAsync(IntPtr hWnd, Int32 nCmdShow);

        }

        /// <summary>
        /// A name without a Global\ prefix lives in the per-session namespace, so only copies
        /// running in the same Windows session see each other.
        /// </summary>
        private readonly string mutexName = "Cydevex_RealNarrators3_Mutex";
        private readonly Mutex mutex;

        /// <summary> Mutex作成時の有無。リソース破棄時に参照 </summary>
        private bool hasHandle;
        
        /// <summary> リソース破棄フラグ </summary>
        private bool disposedValue;

        /// <summary>コンストラクタ </summary>
        public SingleApp()
        {
            this.mutex = new Mutex(false, mutexName);
        }

        /// <summary>
        /// 既に起動した印のmutexが存在するか
        /// </summary>
        /// <returns> true:存在する / false:存在しない </returns>
        public bool CheckAppInstance()
        {
            try
            {
                // A zero timeout returns at once: true if this process now owns the mutex, false
                // if another owner holds it.
                hasHandle = mutex.WaitOne(0, false);
            }
            catch (AbandonedMutexException)
            {
                // The previous owner exited without releasing the mutex. The wait still grants
                // ownership, so this instance counts as the first.
                hasHandle = true;
            }

            return !hasHandle;
        }

        /// <summary>
        /// 特定のウィンドウの前面化＆最小化解除
        /// </summary>
        public void WakeupWindow()
        {
            var hwnd = this.GetHwnd();

            // ShowWindowAsync only posts the restore request and does not wait for it before the
            // window is activated.
            if (hwnd != IntPtr.Zero)
            {
                //ウィンドウが最小化されてたら戻す
                if (NativeMethods.IsIconic(hwnd)) 
                    NativeMethods.ShowWindowAsync(hwnd, NativeMethods.SW_RESTORE);

                //ウィンドウを最前面に移動
                NativeMethods.SetForegroundWindow(hwnd);
            }
        }

        /// <summary>
        /// 起動済みアプリのHWND取得
        /// </summary>
        /// <returns>アプリのHWND</returns>
        private IntPtr GetHwnd()
        {
            //プロセス取得
            var processes = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);

            // With only one process of this name there is no other window, so IntPtr.Zero is
            // returned and WakeupWindow does nothing.
            if (1 < processes.Length)
            {
                // 起動済みアプリはデータ配列の後ろにいるので[1]を使う
                var hwnd = IntPtr.Zero;
                // The choice depends only on array position and on whether entry 1 has a main
                // window. Neither entry is compared with the current process.
                if (processes[1].MainWindowHandle != IntPtr.Zero)
                {
                    hwnd = processes[1].MainWindowHandle;
                }
                else
                {
                    hwnd = processes[0].MainWindowHandle;
                }

                return hwnd;
            }
            else
            {
                // nullの代用
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// リソース破棄
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // ReleaseMutex must run on the thread that acquired the mutex, so Dispose belongs
                // on the same thread as CheckAppInstance. The finalizer passes false and so never
                // touches the mutex.
                if (disposing)
                {
                    if (hasHandle)
                    {
                        mutex.ReleaseMutex();
                    }
                    mutex.Dispose();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// リソース破棄
        /// </summary>
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        ~SingleApp()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: false);
        }
    }
}
