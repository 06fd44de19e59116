using System.ComponentModel;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.Translation
{
    public interface ITranslator : INotifyPropertyChanged
    {
        /// <summary>
        /// 指定された翻訳前テキストを指定された翻訳前言語から翻訳後言語に翻訳した文字列を返却する。
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fromLang"></param>
        /// <param name="toLang"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        Task<string> TranslateAsync(string text, TranslationLanguage fromLang, TranslationLanguage toLang, string key);

        /// <summary>
        /// 指定された翻訳前テキストを指定された翻訳前言語から翻訳後言語に翻訳した文字列を返却する。
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fromLang"></param>
        /// <param name="toLang"></param>
        /// <returns></returns>
        Task<string> TranslateAsync(string text, TranslationLanguage fromLang, TranslationLanguage toLang);

        /// <summary>
        /// 指定された翻訳前テキストを二段階翻訳した文字列を返却する。
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fromLang"></param>
        /// <param name="middle"></param>
        /// <param name="toLang"></param>
        /// <returns></returns>
        Task<string> Translate2StepAsync(string text, TranslationLanguage fromLang, TranslationLanguage middle, TranslationLanguage toLang);
    }
}
