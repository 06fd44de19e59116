/*
 * The caption settings the splitter reads (016's CaptionSettings implements them), and the
 * reading (yomi) conversion modes.
 */
namespace Cydevex.RealNarrators.TextProcessing.SlideNote
{
    public interface ISplitSettings
    {
        /// <summary>Split readings at line ends as well as at tags.</summary>
        bool SplitCaption { get; }

        /// <summary>Replace the caption text by its reading (needs the reading tool).</summary>
        bool EnableYomiConversion { get; }

        /// <summary>Separate the words of a converted reading by spaces.</summary>
        bool EnableYomiSpace { get; }

        YomiMode YomiMode { get; }

        YomiFormat YomiFormat { get; }
    }

    public enum YomiMode
    {
        Hiragana,
        Katakana,
        Auto,
        RealtimeConversion,
    }

    public enum YomiFormat
    {
        Yomigana,
        Aozora,
        HiraganaOnly,
    }
}
