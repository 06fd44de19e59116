using System;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;

namespace Cydevex.RealNarrators.Activation
{
    /// <summary>
    /// 
    /// </summary>
    public interface IDongleActivationService
    {
        /// <summary>
        /// サーバーからメッセージを取得。
        /// </summary>
        /// <param name="uid">ユーザーID。</param>
        /// <param name="dateTime">クライアント時刻。</param>
        /// <param name="guid">この認証申請の UUID 。</param>
        /// <returns>サーバーのアクティベーターからのメッセージ。</returns>
        Tuple<bool, string> Activate(int uid, DateTime dateTime, string guid);
    }
}
