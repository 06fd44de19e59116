/*
 * Splits a piece's Original text at translate tags, drops empty segments and builds one
 * TextSplitterTempData per remaining segment. SplitTranslation sends tagged segments that name a
 * language to the translator and awaits all of them together. SplitNoTranslation walks the same
 * segments but reads the extracted text as it is, so both paths produce the same segments in the
 * same order. Untagged segments are wrapped with no text override.
 */
using Cydevex.RealNarrators.Tags;
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.Translation.Azure;
using Cydevex.RealNarrators.Voices;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace Cydevex.RealNarrators.TextProcessing
{
    internal class TranslationSplitter
    {
        private readonly ILogger _logger;
        private readonly TagTranslate _tagTranslate;
        private readonly ITranslator _translator;
        private readonly IAzureSettings _azureSettings;

        public TranslationSplitter(TagList tagList, ITranslator translator, IAzureSettings azureSettings) 
        {
            _logger = LogManager.GetCurrentClassLogger();
            _tagTranslate = tagList.TagTranslate;
            _translator = translator;
            _azureSettings = azureSettings;
        }

        public async Task<IReadOnlyList<TextSplitterTempData>> SplitTranslation(TextSplitterTempData tempData)
        {
            // Empty segments are filtered out before any task is created, so they never reach the
            // translator.
            var temp = _tagTranslate.SplitTranslate(tempData.Original)
                .Where(x => x.Length > 0)
                .Select(x => CreateWithTranslation(x));

            // コレクションにあるすべてのタスクが最終的に Task オブジェクトと TResult オブジェクトの配列を作成します。
            var p = await Task.WhenAll(temp).ConfigureAwait(false);
            // The array from WhenAll keeps the order of the input tasks, so pieces stay in text
            // order even when translations finish out of order.
            return p;
        }

        /// <summary>
        /// Synchronous counterpart that makes no translator call; ToList runs the split once and
        /// AsReadOnly wraps the result.
        /// </summary>
        public IReadOnlyList<TextSplitterTempData> SplitNoTranslation(TextSplitterTempData tempData)
        {
            return _tagTranslate.SplitTranslate(tempData.Original)
                .Where(x => x.Length > 0)
                .Select(x => CreateWithoutTranslation(x))
                .ToList()
                .AsReadOnly();
        }

        private async Task<TextSplitterTempData> CreateWithTranslation(StringSegment spliteSegment)
        {
            if (_tagTranslate.IsTranslation(spliteSegment.SubString()))
            {
                return await CreateTranslatedData(spliteSegment);
            }
            else
            {
                return CreateNoTranslation(spliteSegment);
            }
        }

        private TextSplitterTempData CreateWithoutTranslation(StringSegment spliteSegment)
        {
            if (_tagTranslate.IsTranslation(spliteSegment.SubString()))
            {
                return CreateFakeTranslatedData(spliteSegment);
            }
            else
            {
                return CreateNoTranslation(spliteSegment);
            }
        }

        private async Task<TextSplitterTempData> CreateTranslatedData(StringSegment spliteSegment)
        {
            // A segment goes to the translator only when a language and voice can be read from it;
            // otherwise the extracted text serves as both the read and the shown text.
            if (_tagTranslate.TryGetLangVoice(spliteSegment.SubString(), out var lang, out var voice))
            {
                // 翻訳する前に翻訳対象外の文字列をマーキングする
                var textToTranslate = _tagTranslate.GetTextToTranslate(spliteSegment.SubString());
                // 翻訳
                var text = await _translator.TranslateAutoAsync(textToTranslate, lang, _azureSettings).ConfigureAwait(false);
                // Following the read/show argument order used in CreateFakeTranslatedData, the
                // translated text is what gets read and the pre-translation text is what gets
                // shown.
                return new TextSplitterTempData(spliteSegment, text, textToTranslate, voice);
            }
            else
            {
                // 翻訳しない場合 翻訳対象外の文字列を取り出す
                var textToTranslate = _tagTranslate.GetTextToTranslate(spliteSegment.SubString());
                // voice here is whatever TryGetLangVoice left in its out parameter after returning
                // false.
                return new TextSplitterTempData(spliteSegment, textToTranslate, textToTranslate, voice);
            }
        }

        private TextSplitterTempData CreateFakeTranslatedData(StringSegment spliteSegment)
        {
            if (_tagTranslate.TryGetLangVoice(spliteSegment.SubString(), out var lang, out var voice))
            {
                // 翻訳してフリをする 画面には翻訳前の文字列を出力する
                var textToShow = _tagTranslate.GetTextToTranslate(spliteSegment.SubString());
                // Read and shown text are the same string, so without a translator the voice reads
                // the untranslated text.
                var textToRead = textToShow;
                return new TextSplitterTempData(spliteSegment, textToRead, textToShow, voice);
            }
            else
            {
                // 翻訳しない場合 翻訳対象外の文字列を取り出す
                var textToTranslate = _tagTranslate.GetTextToTranslate(spliteSegment.SubString());
                return new TextSplitterTempData(spliteSegment, textToTranslate, textToTranslate, voice);
            }
        }

        private static TextSplitterTempData CreateNoTranslation(StringSegment spliteSegment)
        {
            return new TextSplitterTempData(spliteSegment);
        }

    }
}
