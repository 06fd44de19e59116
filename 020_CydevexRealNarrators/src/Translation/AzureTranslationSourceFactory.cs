/*
 * Builds an HTML body from narration text for translation, marking dictionary words with
 * mstrans:dictionary markup. Create loads the replacements for the target language and uses
 * AngleSharp to build one div. Inside it, tag pieces become embed elements holding the tag text,
 * plain text becomes text nodes, and dictionary words become elements carrying their fixed
 * translation. The body is then serialized. CreateOld and GetElements build the same structure by
 * string concatenation, using figure elements for tags and their own encoding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AngleSharp;
using AngleSharp.Dom;
using NLog;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Tags;
using Unity;

namespace Cydevex.RealNarrators.Translation
{
    public class AzureTranslationSourceFactory : Azure.IAzureTranslationSourceFactory
    {
        private readonly TagList _tagList;
        private readonly TranslationDictionary _dictionary;
        private readonly TextProcessing.Translation.AzureTranslationSourceTextSplitter _splitter;
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Initialised true and never reassigned, so a zero-width space is always emitted before
        /// each dictionary element.
        /// </summary>
        private readonly bool _enableAzureDynamicDictionaryBugFix = true;

        [InjectionConstructor]
        public AzureTranslationSourceFactory(TagList tagList, TranslationDictionary dictionary)
        {
            _tagList = tagList;
            _dictionary = dictionary;
            // Separates tag text from ordinary text; the per-language
            // TranslationDictionarySplitter is instead built fresh on each Create call.
            _splitter = new TextProcessing.Translation.AzureTranslationSourceTextSplitter(tagList);
        }

        public string Create(string text, TranslationLanguage toLang)
        {
            return CreateNew(text, toLang);
        }

        /// <summary>
        /// String-building counterpart of CreateNew: the body and div wrappers are written by hand,
        /// and each piece from GetElements is already encoded markup.
        /// </summary>
        private string CreateOld(string text, TranslationLanguage toLang)
        {
            var dictionary = GetTranslationsReplacements(toLang);
            var splitter = new TranslationDictionarySplitter(dictionary);
            var builder = new StringBuilder();

            builder.Append("<body><div>");
            foreach (var e in GetElements(text, toLang, dictionary, splitter))
            {
                builder.Append(e);
            }

            builder.Append("</div></body>");
            return builder.ToString();
        }

        private string CreateNew(string text, TranslationLanguage toLang)
        {
            // Result blocks until the new empty document is ready, keeping Create synchronous.
            var doc = BrowsingContext.New().OpenNewAsync().Result;
            var dictionary = GetTranslationsReplacements(toLang);
            var splitter = new TranslationDictionarySplitter(dictionary);

            // The loop runs exactly once, over the single text, appending one div to the body.
            foreach (var _ in new[] {text})
            {
                doc.Body.AppendChild(ToDiv(doc, text, dictionary, splitter));
            }

            return doc.Body.ToHtml();
        }

        /// <summary>
        /// Yields encoded markup fragments in text order; the caller wraps them in the body and
        /// div.
        /// </summary>
        private IEnumerable<string> GetElements(string text, TranslationLanguage toLang,
            IReadOnlyList<Dictionary.Replacement> dictionary,
            TranslationDictionarySplitter splitter)
        {
            foreach (var (str, isTag) in _splitter.Split(text))
            {
                if (isTag)
                {
                    yield return CreateNoTranslate(str);
                }
                else if (dictionary.IsEmpty())
                {
                    yield return CreateElement(str);
                }
                else
                {
                    foreach (var (from, isMatch) in splitter.Split(str))
                    {
                        if (isMatch)
                        {
                            var match = dictionary.First(x => x.From == from).To;
                            if (_enableAzureDynamicDictionaryBugFix)
                            {
                                // Written as a character reference, matching the raw U+200B text
                                // node that ToDiv inserts.
                                yield return "&#x200b;";
                            }

                            yield return CreateDictionary(from, match);
                        }
                        else
                        {
                            yield return CreateElement(from);
                        }
                    }
                }
            }
        }

        private IReadOnlyList<Dictionary.Replacement> GetTranslationsReplacements(TranslationLanguage toLang)
        {
            using (var context = _dictionary.Open())
            {
                // ToList runs the query while the context is still open. Longest From first
                // matters because the regex alternation tries entries in this order, so "New York"
                // wins over "New" at the same position.
                return context.Items
                    .Where(x => toLang.Equals(x.Language))
                    .OrderByDescending(x => x.From.Length)
                    .ToList()
                    .AsReadOnly();
            }
        }

        /// <summary>
        /// Tag pieces, unmatched text and dictionary matches are appended as children in the order
        /// the splitters produce them, so the div keeps the original text order.
        /// </summary>
        private IElement ToDiv(IDocument doc, string text, IReadOnlyList<Dictionary.Replacement> dictionary,
            TranslationDictionarySplitter splitter)
        {
            var div = doc.CreateElement(TagNames.Div);
            foreach (var (str, isTag) in _splitter.Split(text))
            {
                if (isTag)
                {
                    div.AppendChild(ToEmbed(doc, str));
                }
                else if (dictionary.IsEmpty())
                {
                    div.AppendChild(ToNormalSpan(doc, str));
                }
                else
                {
                    foreach (var (from, isMatch) in splitter.Split(str))
                    {
                        if (isMatch)
                        {
                            // The regex was built from these same non-empty From strings, so a
                            // matched piece equals some entry's From and First finds it; with
                            // duplicate From values the earlier entry in the list is used.
                            var match = dictionary.First(x => x.From == from).To;
                            if (_enableAzureDynamicDictionaryBugFix)
                            {
                                div.AppendChild(doc.CreateTextNode("\u200B"));
                            }

                            div.AppendChild(ToTranslate(doc, from, match));
                        }
                        else
                        {
                            div.AppendChild(ToNormalSpan(doc, from));
                        }
                    }
                }
            }

            return div;
        }

        /// <summary>
        /// The tag text is stored as an attribute, not as content, so AngleSharp escapes it as
        /// attribute text when the body is serialized.
        /// </summary>
        private IElement ToEmbed(IDocument doc, string str)
        {
            var embed = doc.CreateElement(TagNames.Embed);
            embed.SetAttribute("tag", str.NormalizeNewLine());
            return embed;
        }

        private INode ToNormalSpan(IDocument doc, string str)
        {
            return doc.CreateTextNode(str.NormalizeNewLine());
        }

        /// <summary>
        /// Produces &lt;mstrans:dictionary translation="to"&gt;from&lt;/mstrans:dictionary&gt;, the
        /// dynamic-dictionary form that pins a phrase to a given translation.
        /// </summary>
        private IElement ToTranslate(IDocument doc, string from, string to)
        {
            var element = doc.CreateElement("mstrans:dictionary");
            element.SetAttribute("translation", to);
            element.TextContent = from;
            return element;
        }

        private static string CreateElement(string str)
        {
            return EncodeText(str.NormalizeNewLine());
        }

        /// <summary>
        /// Attribute-encodes the tag text and places it in a self-closing figure element, the
        /// string path's counterpart to ToEmbed.
        /// </summary>
        private static string CreateNoTranslate(string x)
        {
            x = x.NormalizeNewLine();
            var str = System.Web.HttpUtility.HtmlAttributeEncode(x);
            return "<figure tag=\"" + str + "\" />";
        }

        private static string CreateDictionary(string word, string reading)
        {
            var encodedReading = System.Web.HttpUtility.HtmlAttributeEncode(reading.NormalizeNewLine());
            var encodedWord = EncodeText(word.NormalizeNewLine());
            return "<mstrans:dictionary translation=\"" + encodedReading + "\">" + encodedWord + "</mstrans:dictionary>";
        }

        /// <summary>
        /// Full-width ＜ and ＞ are turned into ASCII first so they are encoded too, and each encoded
        /// &amp;lt; or &amp;gt; is then moved into a figure tag attribute; for example "a＜b"
        /// becomes a&lt;figure tag="&amp;lt;" /&gt;b.
        /// </summary>
        private static string EncodeText(string text)
        {
            text = text.Replace("＜", "<");
            text = text.Replace("＞", ">");
            text = System.Web.HttpUtility.HtmlEncode(text);
            text = text.Replace("&gt;", "<figure tag=\"&gt;\" />").Replace("&lt;", "<figure tag=\"&lt;\" />");
            return text;
        }
    }
}
