/*
 * Converts text to a reading through morphological analysis, then formats each morph by the mode
 * and format chosen in the split settings, trims it and joins the results. The input comes back
 * unchanged, with a log message, when it is null or whitespace, conversion is disabled, the tool
 * folder is missing, or no tool is available. The same happens when the analysis throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.MorphologicalAnalysis;

namespace Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2.Phase2
{
    public static class YomiConversion
    {
        public static async ValueTask<string> GetYomiAsync(string show, ISplitSettings splitSettings, IMaAppProvider maAppProvider, CancellationToken token, ILogger logger)
        {
            if (show.IsNullOrWhiteSpace())
            {
                logger.Debug("読み変換の必要がありません。 show: \"{0}\"", show);
                return show;
            }

            if (!splitSettings.EnableYomiConversion)
            {
                logger.Debug("読み変換が有効になっていません。");
                return show;
            }

            if (!Directory.Exists(maAppProvider.PackageDirectory))
            {
                logger.Debug("読み変換ツールフォルダ {0} が存在しません。", maAppProvider.PackageDirectory);
                return show;
            }

            if (!TextYomi.AnyToolAvailable(maAppProvider))
            {
                logger.Debug("読み変換ツールが存在しません。 {0}", maAppProvider.PackageDirectory);
                return show;
            }

            try
            {
                var morphs    = await TextYomi.GetMorphsAuto(show, maAppProvider, token);
                var formatter = GetFormatter(splitSettings, logger);

                // With EnableYomiSpace, morphs formatted as "a" and "b" give "a b " once the
                // trailing space below is added; without it they give "ab".
                var yomi = string.Join(splitSettings.EnableYomiSpace ? " " : "", morphs.Select(formatter).Select(x => x.Trim()));
                if (splitSettings.EnableYomiSpace)
                {
                    yomi += " ";
                }

                logger.Trace("読み変換\r\nSource:\r\n{0}\r\nResult:\r\n{1}", show, yomi);

                return yomi;
            }
            catch (Exception e)
            {
                // Any exception is logged and the input returned, including an
                // OperationCanceledException if the analysis throws one on cancellation.
                logger.Error(e, "読み変換に失敗しました。");
                return show;
            }
        }

        private static Func<IMorph, string> GetFormatter(ISplitSettings splitSettings, ILogger logger)
        {
            logger.Debug($"読みモード: {splitSettings.YomiMode}");
            var getKanaModeOrSkip = GetYomiMode(splitSettings.YomiMode);

            logger.Debug($"読みフォーマット: {splitSettings.YomiFormat} ");
            var getYomiWithFormat = GetYomiFormat(splitSettings.YomiFormat);

            // The mode function yields the kana text, which the format function then lays out for
            // that morph.
            return morph => getYomiWithFormat(morph, getKanaModeOrSkip(morph));
        }

        private static Func<IMorph,string> GetYomiMode(YomiMode mode)
        {
            // Unrecognised modes fall back to hiragana.
            return mode switch
            {
                YomiMode.Hiragana => MorphFormatters.ToHiragana,
                YomiMode.Katakana => MorphFormatters.ToKatakana,
                YomiMode.Auto     => MorphFormatters.ToAuto,
                _                 => MorphFormatters.ToHiragana
            };
        }

        private static Func<IMorph, string, string> GetYomiFormat(YomiFormat format)
        {
            // Unrecognised formats fall back to the reading format.
            return format switch
            {
                YomiFormat.Yomigana => MorphFormatters.ToReadingFormat,
                YomiFormat.Aozora   => MorphFormatters.ToAozoraFormat,
                _                   => MorphFormatters.ToReadingFormat
            };
        }
    }
}
