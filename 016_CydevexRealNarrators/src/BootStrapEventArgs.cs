/*
 * Two immutable carriers for startup notifications: one holds whether initialization succeeded,
 * the other a progress message raised through BootStrap.Progress.
 */
namespace Cydevex.RealNarrators
{
    /// <summary>
    /// ブートストラップ初期化イベント引数クラスです。
    /// </summary>
    public class BootStrapEventArgs
    {
        public BootStrapEventArgs(bool initialized)
        {
            Initialized = initialized;
        }

        public bool Initialized
        {
            get;
        }
    }

    public class BootStrapProgressEventArgs
    {
        public BootStrapProgressEventArgs(string msg)
        {
            Message = msg;
        }

        public string Message
        {
            get;
        }
    }
}
