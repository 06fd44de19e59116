/*
 * Read-only Azure Translator configuration: source and middle language codes, an optional custom
 * category, a two-step flag, a region, base paths for the token and translate endpoints, and three
 * source values.
 */
namespace Cydevex.RealNarrators.Translation.Azure
{
    /// <summary>
    /// Azureの設定
    /// </summary>
    public interface IAzureSettings
    {
        string DictionaryName { get; }
        string FromLanguageCode { get; }
        string CustomTranslatorCategoryId { get; }
        bool TwoStepTranslation { get; }
        string MidLanguageCode { get; }
        string Region { get; }
        string TokenBasePath { get; }
        string TranslateBasePath { get; }
        string PathSource { get; }
        string PassSource { get; }
        string IvSource { get; }
    }
}
