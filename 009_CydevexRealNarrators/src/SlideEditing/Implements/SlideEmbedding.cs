/*
 * Embeds synthesized narration and captions into one slide of a working copy of a presentation, or
 * only replays the slide's note to track settings when the slide is outside the requested range.
 * EmbedSlide picks one of three paths. An in-range slide with a blank note gets results built from
 * its existing effects. An in-range slide with a note is split into reading infos, synthesized to
 * numbered wave files, encoded, and inserted as narration effects and bookmarks. Any other slide
 * is only parsed. Voice settings and the caption flag run through every step and are returned so
 * the caller can pass them to the next slide, which makes the order of slides and blocks matter.
 */
using NLog;
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.Audio.Wave;
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.PPTX;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Playback;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NAudio.Wave;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.Extensions;
namespace Cydevex.RealNarrators.SlideEditing.Implements
{
    /// <summary>
    /// One instance serves one EmbedRequest; every temp, fake and narration file it writes goes
    /// into that request's working directory.
    /// </summary>
    class SlideEmbedding
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly EmbedRequest _embedRequest;
        private readonly ITextSplitter _textSplitter;
        private readonly VoiceService _voiceService;
        private readonly PlayingSettingsProvider _playingSettingsProvider;
        private readonly IEncodingSetting _encodingSetting;
        public SlideEmbedding(EmbedRequest embedRequest, ITextSplitter textSplitter, VoiceService voiceService, PlayingSettingsProvider playingSettingsProvider, IEncodingSetting encodingSetting)
        {
            _embedRequest = embedRequest;
            _textSplitter = textSplitter;
            _voiceService = voiceService;
            _playingSettingsProvider = playingSettingsProvider;
            _encodingSetting = encodingSetting;
        }

        private DirectoryInfo WorkingDirectory => _embedRequest.WorkingDirectory;

        /// <summary>
        /// Returns the slide result together with the voice settings and caption flag as they stand
        /// after this slide. Callers must feed these into the next slide's call because a note can
        /// change them partway through a deck. Range membership is tested by slide id.
        /// </summary>
        internal Task<(SlideEmbedResult SlideEmbedResult, IVoiceSettings VoiceSettings, bool ShowCaption)> EmbedSlide(RnSlide rnSlide, PptPresentation copy, IVoiceSettings voiceSettings, bool showCaption, CancellationToken token)
        {
            // embedして返す
            if (_embedRequest.SlideRange.SlideIds.Contains(rnSlide.SlideId))
            {
                // A note holding only whitespace counts as empty, so such a slide gets no
                // synthesis at all.
                return string.IsNullOrWhiteSpace(rnSlide.Note)
                    ? EmbedEmptySlide(rnSlide, copy, voiceSettings, showCaption)
                    : EmbedSlideCore(rnSlide, copy, voiceSettings, showCaption, token);
            }
            // 録音対象ではないスライドは読み飛ばし
            return ParseSlide(rnSlide, copy, voiceSettings, showCaption, token);
        }

        /// <summary>
        /// Reads the note from the file at copy.Path rather than from rnSlide.Note. It only replays
        /// setting and caption changes; nothing is synthesized or inserted, and the result carries
        /// no effect blocks.
        /// </summary>
        private async Task<(SlideEmbedResult SlideEmbedResult, IVoiceSettings VoiceSettings, bool ShowCaption)> ParseSlide(RnSlide rnSlide, PptPresentation copy, IVoiceSettings voiceSettings, bool showCaption, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();

            SlideNote slideNote;
            // The document is disposed before the asynchronous split, so the file is not held open
            // while awaiting.
            using (var document = Pptx.OpenRead(copy.Path))
            {
                slideNote = document.GetSlideNote(rnSlide.SlideId);
            }
            if (string.IsNullOrWhiteSpace(slideNote.Note) == false)
            {
                var splitResult = await _textSplitter.SplitNoTranslation(slideNote.Note, token).ConfigureAwait(false);
                var sequenceList = splitResult.MainSequence.Select(x => x.ReadingInfos);
                foreach (var readingInfos in sequenceList)
                {
                    token.ThrowIfCancellationRequested();
                    foreach (var readingInfo in readingInfos)
                    {
                        // Reading infos are applied in note order, so when two infos set the same
                        // value, the later one wins in the returned settings.
                        voiceSettings = _playingSettingsProvider.Update(voiceSettings, readingInfo);
                        (readingInfo as CaptionModeReadingInfo)?.Let(_ => showCaption = _.ShowCaption);
                    }
                }
            }

            // Uses the short SlideEmbedResult form: just the slide id and the RnFile duration.
            return (new SlideEmbedResult(rnSlide.SlideId, _embedRequest.SlideRange.RnFile.Duration), voiceSettings, showCaption);
        }

        /// <summary>
        /// Produces the same block-by-block shape as EmbedSlideCore without touching the slide, so
        /// callers get one result per existing effect. No work is awaited, hence Task.FromResult.
        /// </summary>
        private Task<(SlideEmbedResult SlideEmbedResult, IVoiceSettings VoiceSettings, bool ShowCaption)> EmbedEmptySlide(RnSlide rnSlide, PptPresentation copy, IVoiceSettings voiceSettings, bool showCaption)
        {
            var slideEditor = copy.GetSlideEditor(rnSlide.SlideId);
            var effectInfoBlocks = slideEditor.GetEffectInfoBlocks();

            var animationEmbedTempResults = new List<AnimationEmbedTempResult>();
            var bookMarkResults = new List<BookmarkEmbedResult>();
            // Both lists are empty, so every effect falls through to a bare AnimationEmbedResult
            // and no bookmark ever matches.
            var embedBlockResults = effectInfoBlocks
                .Select(embededBlock => new AnimationBlockEmbedResult(
                    embededBlock.Select(a => ToAnimationEmbedResult(a, animationEmbedTempResults)).ToList(),
                    embededBlock.SelectMany(a => bookMarkResults.Where(b => IsMatchedBookmark(b, a))).ToList()))
                .ToList();

            var slideId = slideEditor.GetSlideId();
            var transitionInfo = slideEditor.GetTransitionLength();
            return Task.FromResult((new SlideEmbedResult(embedBlockResults, slideId, transitionInfo, _embedRequest.SlideRange.RnFile.Duration), voiceSettings, showCaption));
        }

        private async Task<(SlideEmbedResult slideEmbedResult, IVoiceSettings voiceSettings, bool showCaption)> EmbedSlideCore(RnSlide rnSlide, PptPresentation copy, IVoiceSettings voiceSettings, bool showCaption, CancellationToken token)
        {
            // The editor works on the copy, so all insertions below change the copy and not the
            // source presentation.
            var slideEditor = copy.GetSlideEditor(rnSlide.SlideId);

            var splitResult = await _textSplitter.Split(rnSlide.Note, token).ConfigureAwait(false);
            var effectInfoBlocks = slideEditor.GetEffectInfoBlocks();
            // The embed plan is built from effect blocks read before any insertion; the blocks are
            // read again after embedding to include the new narration effects.
            var info = EmbedInfoFactory.Create(rnSlide, splitResult, effectInfoBlocks);

            // スライド単位での録音の埋め込み
            var (animationEmbedTempResults, newVoiceSettings, newShowCaption) = await EmbedSlide(info, slideEditor, voiceSettings, showCaption, token).ConfigureAwait(false);

            // ブックマークごとの録音の埋め込み
            var (bookMarkResults, _, _) = await EmbedSlideBookmarks(info.Bookmarks, slideEditor, voiceSettings, showCaption, token).ConfigureAwait(false);

            // 録音の埋め込み結果からエフェクト情報と録音の埋め込み結果を組み立てる
            var embedBlockResults = slideEditor
                .GetEffectInfoBlocks()
                .Select(embededBlock => new AnimationBlockEmbedResult(
                    embededBlock.Select(a => ToAnimationEmbedResult(a, animationEmbedTempResults)).ToList(),
                    embededBlock.SelectMany(a => bookMarkResults.Where(b => IsMatchedBookmark(b, a))).ToList()))
                .ToList();

            // Slide id and transition length are read after all insertions have been made.
            var slideId = slideEditor.GetSlideId();
            var transitionInfo = slideEditor.GetTransitionLength();
            // Yields null when the split produced no chapter item.
            var chapterInfo = GetChapterInfo(splitResult);

            // The settings and caption flag returned are the ones produced by the block pass in
            // EmbedSlide.
            return (new SlideEmbedResult(embedBlockResults, slideId, transitionInfo, _embedRequest.SlideRange.RnFile.Duration, chapterInfo), newVoiceSettings, newShowCaption);
        }

        /// <summary>
        /// Processes blocks one after another in Expand order (slide start, effects, slide end).
        /// Each block therefore starts from the settings the previous block left, and the per-block
        /// results are flattened into one list.
        /// </summary>
        private async Task<(IList<AnimationEmbedTempResult> AnimationEmbedResults, IVoiceSettings VoiceSettings, bool ShowCaption)> EmbedSlide(SlideEmbedInfo chain, SlideEditor slideEditor, IVoiceSettings voiceSettings, bool showCaption, CancellationToken token)
        {
            var result = new List<AnimationEmbedTempResult>();
            foreach (var (block, opt) in Expand(chain))
            {
                var (animationEmbedResults, newVoiceSettings, newShowCaption) = await EmbedBlock(block, opt, slideEditor, voiceSettings, showCaption, token).ConfigureAwait(false);
                voiceSettings = newVoiceSettings;
                showCaption = newShowCaption;
                result.AddRange(animationEmbedResults);
            }

            return (result, voiceSettings, showCaption);
        }

        /// <summary>
        /// Each group of reading infos becomes one narration animation. The first group uses the
        /// block's own option and later groups use AfterPrevious; for example, three groups get
        /// block.Option, AfterPrevious, AfterPrevious. Zip ends with the groups because the option
        /// sequence is far longer. target moves forward through GetNextTarget so that each
        /// narration is placed relative to the one just inserted.
        /// </summary>
        private async Task<(IList<AnimationEmbedTempResult> AnimationEmbedResults, IVoiceSettings VoiceSettings, bool ShowCaption)> EmbedBlock(BlockEmbedInfo block, EffectMoveOption opt, SlideEditor slideEditor, IVoiceSettings voiceSettings, bool showCaption, CancellationToken token)
        {
            var result = new List<AnimationEmbedTempResult>();

            var target = block.GetRealTarget();
            var groups = block.Narration.GroupReadingInfos();
            var effectOptions = GetEffectOptions(block);
            foreach (var (readingInfos, effectOption) in groups.Zip(effectOptions, (list, option) => (list, option)))
            {
                var (embeddedResult, newVoiceSettings, newShowCaption) = await EmbedAnimation(readingInfos, target, effectOption, opt, slideEditor, voiceSettings, showCaption, token).ConfigureAwait(false);
                voiceSettings = newVoiceSettings;
                showCaption = newShowCaption;
                result.Add(embeddedResult);
                target = embeddedResult.GetNextTarget(target);
            }

            return (result, voiceSettings, showCaption);
        }

        /// <summary>
        /// Synthesizes the infos, optionally swaps in a fake wave, encodes, and inserts. When
        /// nothing audible was produced, narration is null and neither narration nor caption is
        /// inserted. Even then the caption text is still built and the caption flag still updated,
        /// so later animations see the change.
        /// </summary>
        private async Task<(AnimationEmbedTempResult animetionEmbedTempResult, IVoiceSettings voiceSettings, bool newShowCaption)> EmbedAnimation(IReadOnlyList<IReadingInfo> readingInfos, EffectInfo target, EffectOption effectOption, EffectMoveOption opt, SlideEditor slideEditor, IVoiceSettings voiceSettings, bool showCaption, CancellationToken token)
        {
            var (waves, newVoiceSettings) = await RecordToWaves(readingInfos, _voiceService, _playingSettingsProvider, voiceSettings, _encodingSetting, WorkingDirectory, token).ConfigureAwait(false);
            voiceSettings = newVoiceSettings;

            // FakeWave may replace the recorded files with a single file of equal total length;
            // the recorded list is still kept for the result.
            var narration = await WaveToNarration(FakeWave(waves, WorkingDirectory), _encodingSetting, WorkingDirectory, token).ConfigureAwait(false);

            (string captionValue, var newShowCaption) = CaptionFactory.Concat(readingInfos, showCaption);
            showCaption = newShowCaption;

            var caption = CaptionFactory.CreateCaption(captionValue, _embedRequest.CaptionSettings);
            var narrationEmbedResult = default(NarrationEmbedResult);
            if (narration != null)
            {
                narrationEmbedResult = slideEditor.EmbedNarration(narration, target, effectOption, opt);
            }

            var captionEmbedResult = default(CaptionEmbedResult);
            // The caption is inserted only after a successful narration, and then attached
            // WithPrevious to that narration effect so both start together.
            if (narrationEmbedResult != null && narrationEmbedResult.Success && _embedRequest.SkipCaption == false && caption != null)
            {
                captionEmbedResult = slideEditor.EmbedCaption(caption, narrationEmbedResult.NarrationEffect, EffectOption.WithPrevious, opt);
            }

            // The temporary result keeps the recorded wave paths, not the fake ones, along with
            // whether fake embedding was on.
            return (new AnimationEmbedTempResult(narration,
                caption,
                narrationEmbedResult,
                captionEmbedResult,
                _embedRequest.FakeNarrationOption.FakeNarrationEmbedding,
                waves,
                _embedRequest.SkipCaption), voiceSettings, showCaption);
        }

        /// <summary>
        /// Each bookmark is handled on its own. Cancellation is rethrown, but any other failure is
        /// logged and that bookmark is left out of the results. Setting changes made before a
        /// failure remain in effect for the following bookmarks.
        /// </summary>
        private async Task<(IReadOnlyList<BookmarkEmbedResult> ret, IVoiceSettings voiceSettings, bool showCaption)> EmbedSlideBookmarks(IReadOnlyList<BookmarkEmbedInfo> bookmarkEmbedInfos, SlideEditor slideEditor, IVoiceSettings voiceSettings, bool showCaption, CancellationToken token)
        {
            var ret = new List<BookmarkEmbedResult>();
            foreach (var bookmark in bookmarkEmbedInfos)
            {
                try
                {
                    var (waves, newVoiceSettings) = await RecordToWaves(bookmark.Narration, _voiceService, _playingSettingsProvider, voiceSettings, _encodingSetting, WorkingDirectory, token).ConfigureAwait(false);
                    voiceSettings = newVoiceSettings;

                    var narration = await WaveToNarration(FakeWave(waves, WorkingDirectory), _encodingSetting, WorkingDirectory, token).ConfigureAwait(false);

                    (string captionValue, var newShowCaption) = CaptionFactory.Concat(bookmark.Narration, showCaption);
                    showCaption = newShowCaption;
                    var caption = CaptionFactory.CreateCaption(captionValue, _embedRequest.CaptionSettings);

                    // With captions skipped, nothing is passed for insertion, but the built
                    // caption is still stored in the result.
                    var captionToEmbed = _embedRequest.SkipCaption ? null : caption;
                    var result = slideEditor.EmbedBookmark(bookmark.ShapeId, bookmark.Position, narration, captionToEmbed);

                    var embedResult = new BookmarkEmbedResult(result.Type, result.BookMarkInfo, result.MediaPlayEffect, narration, caption, result.NarrationEffect, result.CaptionEffect, result.CaptionHideEffect, _embedRequest.FakeNarrationOption.FakeNarrationEmbedding, waves);
                    ret.Add(embedResult);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Logger.Error(e, "EmbedBookmark returns error.");
                }
            }
            return (ret, voiceSettings, showCaption);
        }

        /// <summary>
        /// Returns null for a null list or a total duration of zero, which makes WaveToNarration
        /// return null too. With fake embedding on, all recorded files are replaced by one file
        /// synthesized by NullVoiceSynth for the combined length; for example, files of 1.5 s and
        /// 2.0 s give one 3.5 s file.
        /// </summary>
        private IList<string> FakeWave(IList<string> waves, DirectoryInfo workingDirectory)
        {
            if (waves == null)
            {
                Logger.Debug("waves is null");
                return null;
            }
            var totalTime = waves.Aggregate(TimeSpan.Zero, (span, s) => span + WaveInfo.GetTotalTime(s));
            if (totalTime == TimeSpan.Zero)
            {
                return null;
            }

            if (_embedRequest.FakeNarrationOption.FakeNarrationEmbedding)
            {
                var data = _voiceService.NullVoiceSynth.Synth(totalTime);
                var wavefile = workingDirectory.GetNumberedFile("fake", ".wav");

                // The synthesized stream is disposed once it has been written to disk.
                using (data.WaveStream)
                {
                    WaveFileWriter.CreateWaveFile(wavefile.FullName, data.WaveStream);
                }
                return new List<string> { wavefile.FullName };
            }

            return waves;
        }

        /// <summary>
        /// Returns null waves for null or empty input. Otherwise it writes one numbered temp file
        /// per reading info whose audio is non-empty, in reading order. Each info is synthesized
        /// with the settings in force before it, and its own changes apply only to the infos after
        /// it.
        /// </summary>
        private async Task<(IList<string> waves, IVoiceSettings voiceSettings)> RecordToWaves(IReadOnlyList<IReadingInfo> readingInfos, IVoiceService voiceService, PlayingSettingsProvider playingSettingsProvider, IVoiceSettings voiceSettings, IEncodingSetting encodingSetting, DirectoryInfo workingDirectory, CancellationToken token)
        {
            if (readingInfos == null)
            {
                Logger.Debug("rinfos == null");
                return (null, voiceSettings);
            }

            if (readingInfos.IsEmpty())
            {
                Logger.Debug("rinfos.IsEmpty()");
                return (null, voiceSettings);
            }

            token.ThrowIfCancellationRequested();
            var waves = new List<string>();
            foreach (var readingInfo in readingInfos)
            {
                token.ThrowIfCancellationRequested();

                var path = workingDirectory.GetNumberedFile("temp", ".wav");

                //　発話ごとにwaveを生成し、ファイルに保存する。
                var data = await voiceService.Synth(readingInfo, voiceSettings).ConfigureAwait(false);
                // 発話時間が0のデータを書きだすと、後工程「WAVEファイルをファイル名順に連結」で、エラーが発生する。
                if (data.WaveStream.Length > 0)
                {
                    Logger.Trace($"TempData audio saved. Path = {path}, Wave Length = {data.WaveStream.Length}");
                    using (var dataWaveStream = data.WaveStream)
                    {
                        IWaveProvider input = dataWaveStream;
                        // When enabled, the stream is written through AacAntiNoiseWaveProvider
                        // using the request's factor instead of directly.
                        if (_embedRequest.EnableAacAntiNoise)
                        {
                            input = new AacAntiNoiseWaveProvider(dataWaveStream, new AacAntiNoiseWaveProvider.Options(_embedRequest.AacAntiNoiseFactor));
                        }
                        WaveFileWriter.CreateWaveFile(path.FullName, input);
                    }

                    waves.Add(path.FullName);
                }
                else
                {
                    // Empty streams are disposed here, because only non-empty ones are disposed by
                    // the using block above.
                    data.WaveStream.Dispose();
                }

                Logger.Debug($"Update settings with {readingInfo}.");
                voiceSettings = playingSettingsProvider.Update(voiceSettings, readingInfo);
            }

            // An empty list, not null, is returned in this case; FakeWave then sums to zero and
            // returns null.
            if (waves.IsEmpty())
            {
                Logger.Debug("waves.IsEmpty() == true.");
            }

            return (waves, voiceSettings);
        }

        /// <summary>
        /// Returns null for null or empty input. Otherwise it passes the wave paths, in order, to
        /// the encoder for the chosen codec. The output goes to a numbered narration file with that
        /// codec's extension, and the encoder's returned path is wrapped in a Narration.
        /// </summary>
        private static async Task<Narration> WaveToNarration(IList<string> waves, IEncodingSetting encodingSetting, DirectoryInfo workingDirectory, CancellationToken token)
        {
            if (waves == null) { return null; }
            if (waves.IsEmpty()) { return null; }

            // Paths whose files no longer exist are dropped before encoding; the remaining order
            // is unchanged.
            if (waves.Any(w => !File.Exists(w)))
            {
                waves = waves.Where(w => File.Exists(w)).ToList();
            }

            token.ThrowIfCancellationRequested();

            var codec = encodingSetting.Codec;

            if (encodingSetting.Codec == Codec.Wav)
            {
                Logger.Info("録音設定がWAVの場合、互換性改善のため、WMA形式で埋め込まれます。");
                codec = Codec.Wma;
            }

            var dest = workingDirectory.GetNumberedFile("narration", codec.GetExtension());

            var wavefile = await Encoders.GetEncoder(codec)(waves, dest.FullName, encodingSetting).ConfigureAwait(false);
            Logger.Debug($"Encoding wave files to {dest}.\r\nsource wave files={waves.ToLines()}. codec = {codec}.");

            return new Narration(wavefile);
        }

        /// <summary>
        /// Pairs an effect with the temporary result whose inserted narration effect equals it; the
        /// first match wins. Effects that were not produced by this embedding get a bare result
        /// with no caption or narration.
        /// </summary>
        private static AnimationEmbedResult ToAnimationEmbedResult(EffectInfo animationBlock, IList<AnimationEmbedTempResult> animetionEmbedTempResults)
        {
            var tempResult = animetionEmbedTempResults.FirstOrDefault(temp => animationBlock.Equals(temp?.NarrationEmbedResult?.NarrationEffect));
            if (tempResult != null)
            {
                return new AnimationEmbedResult(animationBlock, tempResult?.Caption?.CaptionValue, tempResult?.RealNarration);
            }

            return new AnimationEmbedResult(animationBlock);
        }

        /// <summary>
        /// Only media effects can match, and only the exact play effect that the bookmark insertion
        /// returned.
        /// </summary>
        private static bool IsMatchedBookmark(BookmarkEmbedResult bookmarkEmbedResult, EffectInfo effectInfo)
        {
            return effectInfo.IsMediaEffect && effectInfo.Equals(bookmarkEmbedResult.MediaPlayEffect);
        }

        /// <summary>
        /// The slide start is always yielded once with Head, then each effect with None, then each
        /// slide-end block with Tail. These options control where EmbedNarration places the
        /// inserted effects.
        /// </summary>
        private static IEnumerable<(BlockEmbedInfo embedInfo, EffectMoveOption moveOption)> Expand(SlideEmbedInfo slideEmbedInfo)
        {
            yield return (slideEmbedInfo.SlideStart, EffectMoveOption.Head);

            foreach (var embedInfo in slideEmbedInfo.Effects)
            {
                yield return (embedInfo, EffectMoveOption.None);
            }

            foreach (var embedInfo in slideEmbedInfo.SlideEnd)
            {
                yield return (embedInfo, EffectMoveOption.Tail);
            }
        }

        /// <summary>
        /// Yields the block's own option first, then AfterPrevious up to int.MaxValue more times.
        /// Callers must bound it, as EmbedBlock does with Zip.
        /// </summary>
        private static IEnumerable<EffectOption> GetEffectOptions(BlockEmbedInfo blockEmbedInfo)
        {
            yield return blockEmbedInfo.Option;
            for (var i = 0; i < int.MaxValue; i++)
            {
                yield return EffectOption.AfterPrevious;
            }
        }

        /// <summary>
        /// Takes only the chapter item's name; no chapter item gives null.
        /// </summary>
        private static ChapterInfo GetChapterInfo(SplitResult splitResult)
        {
            return splitResult.ChapterSplitItem?.Let(_ => new ChapterInfo(_.Name));
        }
    }
}
