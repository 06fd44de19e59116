/*
 * Settings for the Azure translation tests. Each test sets the server address, key file or
 * dictionary file it needs, while region, pass and IV have fixed values.
 */
using Cydevex.RealNarrators.Translation.Azure;

namespace Cydevex.RealNarrators.Tests.Translation
{
    /// <summary>
    /// Every property has a setter, so a test can set any of them in an object initializer.
    /// </summary>
    internal class TestAzureSettings : IAzureSettings
    {
        public string DictionaryName { get; set; }
        public string FromLanguageCode { get; set; }
        public string CustomTranslatorCategoryId { get; set; }
        public bool TwoStepTranslation { get; set; }
        public string MidLanguageCode { get; set; }
        public string Region { get; set; } = "global";
        public string TokenBasePath { get; set; }
        public string TranslateBasePath { get; set; }
        public string PathSource { get; set; }
        public string PassSource { get; set; } = "test-pass";
        public string IvSource { get; set; } = "test-iv";
    }
}
