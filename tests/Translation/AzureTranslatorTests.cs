/*
 * Exercises the Azure translation classes against a local AzureTranslatorServer. The language list
 * is refreshed from the server, and a closed address leaves the list empty with an error set. A
 * key stored through KeyStorage lets AzureTranslator translate HTML built by TagSourceFactory; the
 * tag between the text pieces comes back unchanged. Once the key is deleted, the next translation
 * throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AzureTranslatorStub;
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.Translation.Azure;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Translation
{
    public class AzureTranslatorTests
    {
        // Builds the HTML the way 020's AzureTranslationSourceFactory does: a tag becomes <embed tag="...">.
        private class TagSourceFactory : IAzureTranslationSourceFactory
        {
            /// <summary>
            /// Splits on the literal [en-US] and HTML-encodes each piece, so the &amp; in the text
            /// stays valid markup. The pieces are joined with an embed element carrying the tag, so
            /// only the text around it is translated.
            /// </summary>
            public string Create(string text, TranslationLanguage toLang)
            {
                var parts = text.Split("[en-US]");
                return "<body><div>" + string.Join("<embed tag=\"[en-US]\">", parts.Select(System.Net.WebUtility.HtmlEncode)) + "</div></body>";
            }
        }

        [Fact]
        public async Task LanguagesAreRefreshedFromTheServer()
        {
            using var server = new AzureTranslatorServer();
            var languages = new AzureTranslationLanguages(new AzureClient(new TestAzureSettings { TranslateBasePath = server.BaseUri }));

            Assert.True(await languages.RefreshAsync());
            Assert.True(languages.Available);
            Assert.Null(languages.Error);
            Assert.Equal("日本語", languages.LanguageList.Single(x => x.Is("Japanese")).NativeName);
        }

        [Fact]
        public void UnreachableServerLeavesLanguagesUnavailable()
        {
            string closed;
            // The server is disposed before it is used, so its address is no longer served.
            using (var server = new AzureTranslatorServer())
            {
                closed = server.BaseUri;
            }
            var languages = new AzureTranslationLanguages(new AzureClient(new TestAzureSettings { TranslateBasePath = closed }));

            // Refresh reports the failure through its false result and Error instead of throwing.
            Assert.False(languages.Refresh());
            Assert.False(languages.Available);
            Assert.False(string.IsNullOrEmpty(languages.Error));
            Assert.Empty(languages.LanguageList);
        }

        [Fact]
        public async Task StoredKeyTranslatesAndTagsSurvive()
        {
            using var server = new AzureTranslatorServer();
            // PathSource is a new temporary file that receives the key.
            var settings = new TestAzureSettings { TranslateBasePath = server.BaseUri, PathSource = Path.GetTempFileName() };
            var translator = new AzureTranslator(settings, new AzureClient(settings), new TagSourceFactory(), new TrialKey());

            KeyStorage.WriteKey("my-key", settings);
            Assert.Equal("my-key", KeyStorage.ReadKey(settings));
            var text = await translator.TranslateAsync("今日は[en-US]Hello & bye", TranslationLanguage.AutoDetect, TranslationLanguage.FromCode("en"));
            // Each text part gets its own (en) prefix. The encoded ampersand comes back as &, and
            // the [en-US] tag is kept verbatim.
            Assert.Equal("(en)今日は[en-US](en)Hello & bye", text);

            KeyStorage.DeleteKey(settings.PathSource);
            // Once the key file is deleted, ReadKey yields an empty string, and translation then
            // throws.
            Assert.Equal("", KeyStorage.ReadKey(settings));
            await Assert.ThrowsAsync<Exception>(() => translator.TranslateAsync("Hi", TranslationLanguage.AutoDetect, TranslationLanguage.FromCode("en")));
        }
    }
}
