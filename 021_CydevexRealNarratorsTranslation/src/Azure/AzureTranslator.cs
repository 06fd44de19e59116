/*
 * Translates note text with Azure Translator: the source factory turns the text into HTML (tags as
 * <embed tag="...">, glossary terms as mstrans:dictionary), the service translates it, and the
 * returned HTML becomes text again with each embed replaced by its tag.
 */
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using AngleSharp.Dom;
using AngleSharp.Html.Parser;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Translation.Azure.Api;
using RestSharp;
using Unity;

namespace Cydevex.RealNarrators.Translation.Azure
{
    public class AzureTranslator : ITranslator
    {
        private readonly IAzureSettings _settings;
        private readonly AzureClient _client;
        private readonly IAzureTranslationSourceFactory _sourceFactory;
        private readonly TrialKey _trialKey;

        [InjectionConstructor]
        public AzureTranslator(IAzureSettings settings, AzureClient client, IAzureTranslationSourceFactory sourceFactory, TrialKey trialKey)
        {
            _settings = settings;
            _client = client;
            _sourceFactory = sourceFactory;
            _trialKey = trialKey;
        }

        /// <summary>
        /// Adding or removing a handler does nothing, so subscribers never receive this event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }

        /// <summary>
        /// The key is chosen in this order: the given key, then the stored key, then the trial key.
        /// For example, a null key with no stored file gives "" from ReadKey, so the trial key is
        /// used if it is usable.
        /// </summary>
        public async Task<string> TranslateAsync(string text, TranslationLanguage fromLang, TranslationLanguage toLang, string key)
        {
            var client = _client.GetTranslatorClient();
            if (key.IsNullOrEmpty())
            {
                // ReadKey returns "" rather than throwing when the file is missing or cannot be
                // read.
                key = KeyStorage.ReadKey(_settings);
            }
            if (key.IsNullOrEmpty() && _trialKey.Key.HasContent() && _trialKey.IsTrialKeyUsable())
            {
                key = _trialKey.Key;
                // Use is recorded before the request is sent, so it is counted even if the request
                // then fails.
                _trialKey.Used(text);
                if (_trialKey.TranslateBaseUrl.HasContent())
                {
                    // The trial key may come with its own base address; otherwise the client from
                    // the settings is kept.
                    client = new RestClient(_trialKey.TranslateBaseUrl);
                }
            }

            // The target language is passed because the source factory builds the glossary markup
            // for that language.
            var source = _sourceFactory.Create(text, toLang);
            // An empty string is sent when no key was found, and the source code is null when
            // fromLang is null.
            var result = await client.TranslateAsync(new[] { source }, key ?? "", _settings.Region, toLang.Code, fromLang?.Code,
                _settings.CustomTranslatorCategoryId).ConfigureAwait(false);
            // Only one source is sent, so the first translation of the first result is the whole
            // answer.
            return ToText(result[0].translations[0].text);
        }

        public Task<string> TranslateAsync(string text, TranslationLanguage fromLang, TranslationLanguage toLang)
        {
            return TranslateAsync(text, fromLang, toLang, null);
        }

        public async Task<string> Translate2StepAsync(string text, TranslationLanguage fromLang, TranslationLanguage middle, TranslationLanguage toLang)
        {
            // Each step goes through the full pipeline, so tags are embedded again for the second
            // step, and key choice and trial use happen once per step.
            var mid = await TranslateAsync(text, fromLang, middle).ConfigureAwait(false);
            return await TranslateAsync(mid, middle, toLang).ConfigureAwait(false);
        }

        /// <summary>
        /// The returned HTML is parsed as a document and only its body is walked.
        /// </summary>
        private static string ToText(string html)
        {
            var builder = new StringBuilder();
            Append(new HtmlParser().ParseDocument(html).Body, builder);
            return builder.ToString();
        }

        /// <summary>
        /// Walks the tree recursively: text is copied with zero-width spaces (U+200B) removed, an
        /// element with a tag attribute is replaced by that attribute's value, and any other
        /// element contributes only its children. For example, the text "Hi " followed by an
        /// element with tag="&amp;lt;SC/&amp;gt;" gives "Hi &lt;SC/&gt;".
        /// </summary>
        private static void Append(INode node, StringBuilder builder)
        {
            foreach (var child in node.ChildNodes)
            {
                if (child is IText text)
                {
                    builder.Append(text.Data.Replace("\u200B", ""));
                }
                else if (child is IElement element && element.HasAttribute("tag"))
                {
                    builder.Append(element.GetAttribute("tag"));
                }
                else
                {
                    Append(child, builder);
                }
            }
        }
    }
}
