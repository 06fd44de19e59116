using RestSharp;

namespace Cydevex.RealNarrators.Translation.Azure
{
    /// <summary>
    /// Azure Translatorの翻訳を実行する。
    /// </summary>
    public interface IAzureClient
    {
        /// <summary>
        /// アクセストークンを取得するためのRestSharp.Clientを作成します。
        /// </summary>
        /// <returns></returns>
        RestClient GetTokenClient();

        /// <summary>
        /// 翻訳を実行するためのRestSharp.Clientを作成します。
        /// </summary>
        /// <returns></returns>
        RestClient GetTranslatorClient();
    }
}
