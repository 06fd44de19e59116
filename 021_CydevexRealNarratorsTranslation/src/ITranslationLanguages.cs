using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.Translation
{
    /// <summary>
    /// 翻訳語言リストを取得します。
    /// </summary>
    public interface ITranslationLanguages : INotifyPropertyChanged
    {
        /// <summary>
        /// ネットが繋がらない実行できないなどで翻訳語言がダウンロードなどが出来ない場合にtrueです。
        /// <para>falseの場合は翻訳は実行します。</para>
        /// </summary>
        bool Available { get; }

        /// <summary>
        /// 翻訳語言の取得に失敗した時のエラーです。
        /// </summary>
        string Error { get; }

        /// <summary>
        /// 翻訳語言の取得中はtrueです。
        /// <para>ダウンロードが完了するとfalseです。</para>
        /// </summary>
        bool Refreshing { get; }

        /// <summary>
        /// 翻訳語言情報の一覧をします。
        /// </summary>
        IReadOnlyList<TranslationLanguage> LanguageList { get; }

        /// <summary>
        /// 翻訳語言を再取得します。リポジトリを更新します。
        /// </summary>
        bool Refresh();

        /// <summary>
        /// 翻訳語言を再取得します。リポジトリを更新します。
        /// </summary>
        Task<bool> RefreshAsync();
    }
}
