using System.Text;

namespace Cydevex.RealNarrators.Translation
{
    /// <summary>
    /// 翻訳モジュールクラス。
    /// </summary>
    static class TranslationModule
    {
        /// <summary>
        /// 翻訳有効フラグ。
        /// </summary>
        public static bool EnableTranslation = true;

        /// <summary>
        /// 翻訳モジュールコンストラクタ。
        /// </summary>
        static TranslationModule()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// モジュール識別用GUID。
        /// </summary>
        public const string Guid = "{3D14F781-935B-4608-8278-F82F32355C36}";
    }
}
