/*
 * Bundles the settings for one narration embedding run: the slide range, caption settings, working
 * directory, whether to skip captions, the fake narration and BGM options, and AAC noise
 * suppression. FakeNarrationOption and BgmEmbedOption are readonly structs. Their constructors
 * default to fake narration off, and to embedding into a BGM slide with format conversion and
 * noise suppression on.
 */
using System.IO;

namespace Cydevex.RealNarrators.SlideEditing
{
    public class EmbedRequest
    {
        /// <summary>
        /// The AAC noise flag here and the one in BgmEmbedOption are separate values, and this
        /// constructor does not copy one into the other.
        /// </summary>
        public EmbedRequest(
            RnSlideRange slideRange,
            ICaptionSettings captionSettings,
            DirectoryInfo workingDirectory,
            bool skipCaption,
            FakeNarrationOption fakeNarrationOption,
            BgmEmbedOption bgmEmbedOption,
            bool enableAacAntiNoise,
            int aacAntiNoiseFactor)
        {
            SlideRange = slideRange;
            CaptionSettings = captionSettings;
            WorkingDirectory = workingDirectory;
            SkipCaption = skipCaption;
            FakeNarrationOption = fakeNarrationOption;
            BgmEmbedOption = bgmEmbedOption;
            EnableAacAntiNoise = enableAacAntiNoise;
            AacAntiNoiseFactor = aacAntiNoiseFactor;
        }

        public RnSlideRange SlideRange { get; }
        public ICaptionSettings CaptionSettings { get; }
        public DirectoryInfo WorkingDirectory { get; }
        public bool SkipCaption { get; }
        public FakeNarrationOption FakeNarrationOption { get; }
        public BgmEmbedOption BgmEmbedOption { get; }

        /// <summary>
        /// AAC音声再生時に発生するノイズを抑えるかどうか
        /// </summary>
        public bool EnableAacAntiNoise { get; }

        /// <summary>
        /// AAC音声再生時に発生するノイズを抑えるための調整値
        /// </summary>
        public int AacAntiNoiseFactor { get; }

        /// <summary>
        /// The summary leaves out EnableAacAntiNoise and AacAntiNoiseFactor.
        /// </summary>
        public override string ToString() => $"{nameof(SlideRange)}: {SlideRange}, {nameof(CaptionSettings)}: {CaptionSettings}, {nameof(WorkingDirectory)}: {WorkingDirectory}, {nameof(SkipCaption)}: {SkipCaption}, {nameof(FakeNarrationOption)}: {FakeNarrationOption}, {nameof(BgmEmbedOption)}: {BgmEmbedOption}";
    }

    public readonly struct FakeNarrationOption
    {
        /// <summary>
        /// new FakeNarrationOption() and default(FakeNarrationOption) both give false and a null
        /// folder, matching these parameter defaults.
        /// </summary>
        public FakeNarrationOption(
            bool fakeNarrationEmbedding = false,
            DirectoryInfo realNarrationFolder = null)
        {
            FakeNarrationEmbedding = fakeNarrationEmbedding;
            RealNarrationFolder = realNarrationFolder;
        }

        /// <summary>
        /// ダミーの音声を使用したスライド作成を有効にする
        /// </summary>
        public bool FakeNarrationEmbedding { get; }

        /// <summary>
        /// ダミーの音声を使用したスライド作成を行った場合に、本物の音声が存在するフォルダ
        /// </summary>
        public DirectoryInfo RealNarrationFolder { get; }

        public override string ToString() => $"{nameof(FakeNarrationEmbedding)}: {FakeNarrationEmbedding}, {nameof(RealNarrationFolder)}: {RealNarrationFolder}";
    }

    public readonly struct BgmEmbedOption
    {
        /// <summary>
        /// For a struct, new BgmEmbedOption() with no arguments, like default(BgmEmbedOption),
        /// skips this constructor. It gives the zero value of BgmEmbedMode with both flags false,
        /// not the defaults listed here.
        /// </summary>
        public BgmEmbedOption(
            BgmEmbedMode bgmEmbedMode = BgmEmbedMode.EmbedToBgmSlide,
            bool enableFormatConversion = true,
            bool enableAacAntiNoise = true)
        {
            BgmEmbedMode = bgmEmbedMode;
            EnableFormatConversion = enableFormatConversion;
            EnableAacAntiNoise = enableAacAntiNoise;
        }

        /// <summary>
        /// BGM の使用モード
        /// </summary>
        public BgmEmbedMode BgmEmbedMode { get; }

        /// <summary>
        /// BGM (背景上映スライド用の動画) の形式変換を行う。
        /// </summary>
        public bool EnableFormatConversion { get; }

        /// <summary>
        /// AAC音声再生時に発生するノイズを抑えるかどうか
        /// </summary>
        public bool EnableAacAntiNoise { get; }

        public override string ToString() => $"{nameof(BgmEmbedMode)}: {BgmEmbedMode}, {nameof(EnableFormatConversion)}: {EnableFormatConversion}, {nameof(EnableAacAntiNoise)}: {EnableAacAntiNoise}";
    }
}
