/*
 * Turns a narrated presentation into an embedded copy. Edit copies the source presentation to a
 * fresh working file and opens it once to embed narration slide by slide, saving it a single time
 * at the end. It then adds the file-level BGM to the saved file. The BGM step reopens the working
 * file by path for each sub-step, and each sub-step saves before the next one reads the file.
 * Slides are processed in order, and each slide's returned voice settings and caption flag become
 * the next slide's inputs. The result bundles the working path, the per-slide results and a BGM
 * result that is null when no BGM was embedded.
 */
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.Audio.Wave;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.PPTX;
using Cydevex.RealNarrators.SlideEditing.Implements;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Playback;
using DocumentFormat.OpenXml.Packaging;
using NAudio.Wave;
using NLog;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Unity;

namespace Cydevex.RealNarrators.SlideEditing
{
    /// <summary>
    /// Keeps only injected services in readonly fields, so every per-call value comes from the
    /// EmbedRequest passed in.
    /// </summary>
    public class EmbedService
    {
        /// <summary>
        /// Unity uses this attribute to pick this constructor when it resolves the service.
        /// </summary>
        [InjectionConstructor]
        public EmbedService(PptApplication pptApplication, IEncodingSetting encodingSetting, ITextSplitter textSplitter, VoiceService voiceService, PlayingSettingsProvider playingSettingsProvider, ILogger logger)
        {
            _logger = logger;
            _pptApplication = pptApplication;
            _encodingSetting = encodingSetting;
            _textSplitter = textSplitter;
            _voiceService = voiceService;
            _playingSettingsProvider = playingSettingsProvider;
        }

        /// <summary>
        /// Narration must be embedded and saved before the BGM step, because the BGM helpers open
        /// the working file by path and would otherwise not see the narrated slides.
        /// </summary>
        public async Task<EmbedResult> Edit(EmbedRequest embedRequest, CancellationToken token)
        {
            var workingFile = CreateWorkingFile(embedRequest);
            _pptApplication.Copy(embedRequest.SlideRange.RnFile.FullPath, workingFile.FullName);

            var slideEmbedResults = await EmbedSlideNarration(workingFile, embedRequest, token);

            // Null here means no BGM slide was produced, whether the path is missing, the file is
            // absent, movie composition is chosen or the mode is unrecognised.
            var fileBgmSlideEmbedResult = EmbedFileBgm(workingFile.FullName, embedRequest);

            return new EmbedResult(embedRequest, workingFile.FullName, fileBgmSlideEmbedResult, slideEmbedResults);
        }

        /// <summary>
        /// If embedding throws or is cancelled, Save is never reached, and the presentation is
        /// disposed with its changes unsaved.
        /// </summary>
        private async Task<System.Collections.Generic.IList<SlideEmbedResult>> EmbedSlideNarration(FileInfo pptx, EmbedRequest embedRequest, CancellationToken token)
        {
            _logger.Debug("Embed narration. {0}", embedRequest);

            using (var copy = new PptPresentation(pptx.FullName, _pptApplication))
            {
                // ConfigureAwait(false) lets the continuation resume off the caller's context, so
                // Save and the return run on whatever thread completes the work.
                System.Collections.Generic.IList<SlideEmbedResult> slideEmbedResults = await EmbedSlides(embedRequest, copy, token).ConfigureAwait(false);

                _logger.Debug("Save modifying file.");
                copy.Save();

                _logger.Trace("Slide embeding finished. {0} {1} {2}", copy.Path, pptx.FullName, pptx.Exists);

                return slideEmbedResults;
            }
        }

        private FileBgmSlideEmbedResult EmbedFileBgm(string copy, EmbedRequest embedRequest)
        {
            // ファイルBGM埋め込みの場合のスライド埋め込み

            var slideRange = embedRequest.SlideRange;
            // This runs before the early returns below, so the working file is opened once even
            // when no BGM is configured.
            uint firstSlideId = GetFirstSlideId(copy, embedRequest.SlideRange);

            // ファイルの設定を参照する
            var bgmPath = slideRange.RnFile.BgmPath;
            // A null, empty or whitespace-only path all mean no BGM.
            if (string.IsNullOrWhiteSpace(bgmPath))
            {
                _logger.Trace("BGM path is not specified.");
                // 指定がなければ何もしない
                return null;
            }

            // A configured path that no longer exists is only logged as a warning; narration
            // results are still returned by Edit.
            if (!File.Exists(bgmPath))
            {
                _logger.Warn("BGM file not available. " + slideRange.RnFile.BgmPath);
                return null;
            }

            if (embedRequest.BgmEmbedOption.BgmEmbedMode == BgmEmbedMode.MovieComposition)
            {
                // ムービー合成  ffmpeg用に音声ファイルを書き出すので動画合成側がやるので
                _logger.Debug($"BGM埋め込みスキップ {embedRequest.BgmEmbedOption}");
                return null;
            }

            // When conversion is on, the BGM is decoded, optionally wrapped for anti-noise, then
            // encoded at 320 kbps into a new .aac file in the working directory. The original BGM
            // file is only read.
            if (embedRequest.BgmEmbedOption.EnableFormatConversion)
            {
                // AACエンコード互換問題回避するため
                using (var mediaReader = new MediaFoundationReader(slideRange.RnFile.BgmPath))
                {
                    IWaveProvider waveProvider = mediaReader;

                    // 漏れ AacでMediaFoundationEncoderを使ったときに無音と漏れのノイズが発生する問題を回避するため
                    if (embedRequest.BgmEmbedOption.EnableAacAntiNoise)
                    {
                        var aacAntiNoiseWaveProvider =
                            new AacAntiNoiseWaveProvider(mediaReader,
                                new AacAntiNoiseWaveProvider.Options(16));
                        waveProvider = aacAntiNoiseWaveProvider;
                    }
                    var convertedBgm = embedRequest.WorkingDirectory.GetNumberedFile("converted", ".aac");
                    AacEncoder.Save(waveProvider, convertedBgm.FullName, BitRate.Br320);
                    // From here on, both embed modes use the converted file rather than the
                    // configured path. The reader is disposed only after encoding has finished.
                    bgmPath = convertedBgm.FullName;
                }
            }

            // Only these two modes embed anything; any other mode falls through to the final null
            // return.
            if (embedRequest.BgmEmbedOption.BgmEmbedMode == BgmEmbedMode.EmbedToBgmSlide)
            {
                return EmbedBgmToNewSlide(copy, embedRequest, firstSlideId, bgmPath);
            }
            else if (embedRequest.BgmEmbedOption.BgmEmbedMode == BgmEmbedMode.EmbedToFirstSlide)
            {
                return EmbedBgmToExistlide(copy, embedRequest, firstSlideId, bgmPath);
            }

            return null;
        }

        /// <summary>
        /// Opens a separate presentation on the file only to resolve the first slide of the range,
        /// and disposes it without saving.
        /// </summary>
        private uint GetFirstSlideId(string file, RnSlideRange slideRange)
        {
            using (var presentation = new PptPresentation(file, _pptApplication))
            {
                return presentation.GetPresentationEditor().GetFirstSlideId(slideRange.SlideIds);
            }
        }

        /// <summary>
        /// Touches the file twice: CreateNewSlide saves the inserted slide first, then a new
        /// presentation embeds the BGM into that slide and saves again. The result reports the new
        /// slide id with UseExistingSlide false.
        /// </summary>
        private FileBgmSlideEmbedResult EmbedBgmToNewSlide(string pptx, EmbedRequest embedRequest, uint firstSlideId, string bgmPath)
        {
            _logger.Debug($"BGM新規スライド埋め込み {embedRequest.BgmEmbedOption}");
            var bgmVolume = embedRequest.SlideRange.RnFile.BgmVolume;

            var newSlideId = CreateNewSlide(pptx, firstSlideId);
            var bgmInfo = BgmInfo.Create(bgmPath, bgmVolume, BgmOption.Presentation);

            using (var presentation = new PptPresentation(pptx, _pptApplication))
            {
                presentation.GetSlideEditor(newSlideId).EmbedBgmFirst(bgmInfo);
                presentation.Save();
            }

            return new FileBgmSlideEmbedResult(bgmInfo, newSlideId, false);
        }

        private FileBgmSlideEmbedResult EmbedBgmToExistlide(string pptx, EmbedRequest embedRequest, uint firstSlideId, string bgmPath)
        {
            _logger.Debug($"BGM既存スライド埋め込み {embedRequest.BgmEmbedOption}");
            var bgmVolume = embedRequest.SlideRange.RnFile.BgmVolume;
            var bgmInfo = BgmInfo.Create(bgmPath, bgmVolume, BgmOption.Presentation);

            // EmbedBgmShape saves and disposes its presentation before PptxEditor opens the same
            // path, so the effect is written against the shape id as saved.
            var bgmShape = EmbedBgmShape(pptx, firstSlideId, bgmInfo);

            using (var document = PptxEditor.OpenWrite(pptx))
            {
                // The volume passed here is the same RnFile.BgmVolume used to build bgmInfo above.
                PptxEditor.SetBgmEffect(document, firstSlideId, bgmShape.Id, embedRequest.SlideRange.RnFile.BgmVolume);
                PptxEditor.Save(document);
            }

            return new FileBgmSlideEmbedResult(bgmInfo, firstSlideId, true);
        }

        /// <summary>
        /// Inserts the BGM slide before the range's first slide and saves it, so later opens of the
        /// path find the new id.
        /// </summary>
        private uint CreateNewSlide(string pptx, uint firstSlideId)
        {
            using (var presentation = new PptPresentation(pptx, _pptApplication))
            {
                PresentationEditor editor = presentation.GetPresentationEditor();
                var bgmSlideId = editor.CreateBgmSlideBefore(firstSlideId);
                presentation.Save();
                return bgmSlideId;
            }
        }

        private ShapeInfo EmbedBgmShape(string pptx, uint firstSlideId, BgmInfo bgmInfo)
        {
            using (var presentation = new PptPresentation(pptx, _pptApplication))
            {
                SlideEditor editor = presentation.GetSlideEditor(firstSlideId);
                var bgmShape = editor.EmbedBgmShape(bgmInfo);
                presentation.Save();
                return bgmShape;
            }
        }

        /// <summary>
        /// Walks every RnSlide of the file in order, awaiting each one before starting the next. A
        /// slide's returned voice settings and caption flag carry forward, so a slide that turns
        /// captions off leaves them off for later slides until another slide turns them back on.
        /// </summary>
        private async Task<System.Collections.Generic.IList<SlideEmbedResult>> EmbedSlides(EmbedRequest embedRequest, PptPresentation copy, CancellationToken token)
        {
            // The list capacity is preset to the slide count, and one result is added per slide.
            var slides = new System.Collections.Generic.List<SlideEmbedResult>(embedRequest.SlideRange.RnFile.RnSlides.Count);

            // One SlideEmbedding instance is shared across all slides of the run.
            var embedding = new SlideEmbedding(embedRequest, _textSplitter, _voiceService, _playingSettingsProvider, _encodingSetting);

            var initialVoiceSettings = _playingSettingsProvider.Current(embedRequest.SlideRange.RnFile.Language);
            var initialShowCpation = embedRequest.CaptionSettings.ShowCaption;

            foreach (var slide in embedRequest.SlideRange.RnFile.RnSlides)
            {
                var (slideEmbedResult, nextVoiceSetting, nextShowCaption) =
                    await embedding.EmbedSlide(slide, copy, initialVoiceSettings, initialShowCpation, token)
                        .ConfigureAwait(false);
                initialVoiceSettings = nextVoiceSetting;
                initialShowCpation = nextShowCaption;
                slides.Add(slideEmbedResult);
            }

            return slides;
        }

        /// <summary>
        /// Derives the working path inside the request's working directory from the source file
        /// name, with an "-embed" suffix and a .pptx extension, passed through EnsureNotExists.
        /// </summary>
        private static FileInfo CreateWorkingFile(EmbedRequest request)
        {
            return request.WorkingDirectory
                .GetSameNameFile(request.SlideRange.RnFile.FullPath.AsFileInfo())
                .GetAppendSuffix("-embed")
                .GetOtherExtension(".pptx")
                .EnsureNotExists();
        }

        private readonly NLog.ILogger _logger;
        private readonly PptApplication _pptApplication;
        private readonly IEncodingSetting _encodingSetting;
        private readonly ITextSplitter _textSplitter;
        private readonly VoiceService _voiceService;
        private readonly PlayingSettingsProvider _playingSettingsProvider;
    }

    /// <summary>
    /// BgmSlideId is the newly inserted slide when UseExistingSlide is false, or the range's first
    /// slide when it is true.
    /// </summary>
    public class FileBgmSlideEmbedResult
    {
        public FileBgmSlideEmbedResult(BgmInfo bgmInfo, uint bgmSlideId, bool useExistingSlide)
        {
            BgmSlideId = bgmSlideId;
            BgmInfo = bgmInfo;
            UseExistingSlide = useExistingSlide;
        }

        public uint BgmSlideId { get; }
        public BgmInfo BgmInfo { get; }
        public bool UseExistingSlide { get; }
    }

    public class SlideEmbedInfo
    {
        public SlideEmbedInfo(RnSlide slide, BlockEmbedInfo slideStart, System.Collections.Generic.IReadOnlyList<BlockEmbedInfo> effects, System.Collections.Generic.IReadOnlyList<BlockEmbedInfo> slideEnd, System.Collections.Generic.IReadOnlyList<BookmarkEmbedInfo> bookmarks)
        {
            Slide = slide;
            SlideStart = slideStart;
            Effects = effects;
            SlideEnd = slideEnd;
            Bookmarks = bookmarks;
        }

        public RnSlide Slide { get; }

        /// <summary>
        /// This is the only settable member; the constructor leaves it null.
        /// </summary>
        public BgmInfo Bgm { get; set; }

        public BlockEmbedInfo SlideStart { get; }

        public System.Collections.Generic.IReadOnlyList<BlockEmbedInfo> Effects { get; }

        public System.Collections.Generic.IReadOnlyList<BlockEmbedInfo> SlideEnd { get; }

        public System.Collections.Generic.IReadOnlyList<BookmarkEmbedInfo> Bookmarks { get; }
    }
}

namespace Cydevex.RealNarrators.SlideEditing.Implements
{
    internal class AnimationEmbedTempResult
    {
        public AnimationEmbedTempResult(Narration narration, Caption caption, NarrationEmbedResult narrationEmbedResult, CaptionEmbedResult captionEmbedResult, bool fakeNarrationEmbedding, System.Collections.Generic.IList<string> realNarration, bool skipCaption)
        {
            Narration = narration;
            Caption = caption;
            NarrationEmbedResult = narrationEmbedResult;
            CaptionEmbedResult = captionEmbedResult;
            FakeNarrationEmbedding = fakeNarrationEmbedding;
            RealNarration = realNarration;
            SkipCaption = skipCaption;
        }

        public Narration Narration { get; }

        public Caption Caption { get; }

        public NarrationEmbedResult NarrationEmbedResult { get; }

        public CaptionEmbedResult CaptionEmbedResult { get; }

        public bool FakeNarrationEmbedding { get; }

        public System.Collections.Generic.IList<string> RealNarration { get; }
        public bool SkipCaption { get; }

        /// <summary>
        /// Picks where the next effect should follow on. A successful caption returns its exit
        /// effect, otherwise a successful narration returns its narration effect, otherwise the
        /// given target. A null result counts as unsuccessful. For example, if the caption failed
        /// but the narration succeeded, the narration effect is returned.
        /// </summary>
        public EffectInfo GetNextTarget(EffectInfo target)
        {
            if (CaptionEmbedResult?.Success ?? false)
            {
                return CaptionEmbedResult.CationExitEffect;
            }

            if (NarrationEmbedResult?.Success ?? false)
            {
                return NarrationEmbedResult.NarrationEffect;
            }

            return target;
        }
    }
}
