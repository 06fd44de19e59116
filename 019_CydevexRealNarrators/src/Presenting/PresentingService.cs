/*
 * Runs PowerPoint slideshows for the selected RnFile in one of two modes chosen by
 * IApplicationSlideShowSettings. Embed mode builds a copy with narration inserted through
 * EmbedService and lets PowerPoint time the slides; real-time mode plays a plain copy and drives
 * narration from split note text through a RealTimeFileSlideShowContext. Each public Start method
 * builds an RnSlideRange, creates a Cache for the session and passes both to StartEmbed or
 * StartRealTime, which reuse a cached file while it still exists on disk. StartAll walks several
 * files through Enumerate and shares one cache across them. Failures and cancellation are logged,
 * not rethrown.
 */
using Cydevex.RealNarrators.Audio.Player;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.PptApp.Playback;
using Cydevex.RealNarrators.Presenting.RealTime;
using Cydevex.RealNarrators.Presenting.RealTime.Test;
using Cydevex.RealNarrators.Voices.Playback;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.Voices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;

namespace Cydevex.RealNarrators.Presenting
{
    public class PresentingService
    {
        private readonly RnFileList _rnFileList;
        private readonly FileSelectionService _fileSelectionService;
        private readonly SlideSelectionService _slideSelectionService;
        private readonly IApplicationSlideShowSettings _applicationSlideShowSettings;
        private readonly PptApplication _pptApplication;
        private readonly ITextSplitter _textSplitter;
        private readonly EmbedService _embedService;
        private readonly IEmbedSlideShowSettings _embedSlideShowSettings;
        private readonly ICaptionSettings _captionSettings;
        private readonly ISlideShowCaptionService _captionService;
        private readonly VoiceService _voiceService;
        private readonly PlayingSettingsProvider _playingSettingsProvider;
        private readonly IPlayerSetting _playerSetting;
        private readonly BgmPlaybackService _bgmPlaybackService;
        private readonly ILogger _logger;

        public PresentingService(
            RnFileList rnFileList,
            FileSelectionService fileSelectionService,
            SlideSelectionService slideSelectionService,
            IApplicationSlideShowSettings applicationSlideShowSettings,
            PptApplication pptApplication,
            ITextSplitter textSplitter,
            EmbedService embedService,
            IEmbedSlideShowSettings embedSlideShowSettings,
            ICaptionSettings captionSettings,
            ISlideShowCaptionService captionService,
            VoiceService voiceService,
            PlayingSettingsProvider playingSettingsProvider,
            IPlayerSetting playerSetting,
            BgmPlaybackService bgmPlaybackService,
            ILogger logger
        )
        {
            _rnFileList = rnFileList;
            _fileSelectionService = fileSelectionService;
            _slideSelectionService = slideSelectionService;
            _applicationSlideShowSettings = applicationSlideShowSettings;
            _pptApplication = pptApplication;
            _textSplitter = textSplitter;
            _embedService = embedService;
            _embedSlideShowSettings = embedSlideShowSettings;
            _captionSettings = captionSettings;
            _captionService = captionService;
            _voiceService = voiceService;
            _playingSettingsProvider = playingSettingsProvider;
            _playerSetting = playerSetting;
            _bgmPlaybackService = bgmPlaybackService;
            _logger = logger;
        }

        /// <summary>
        /// Plays every slide of the selected file; unlike the other Start methods it does not stop
        /// the BGM first, although StartEmbed and StartRealTime both stop it themselves before
        /// opening the presentation.
        /// </summary>
        public async Task StartFirst(IProgress<ProgressData> progress, CancellationToken token)
        {
            try
            {
                var range = new RnSlideRange(_fileSelectionService.SelectedFile.Value);
                range.SelectAll();
                if (_applicationSlideShowSettings.SlideShowMode == SlideShowMode.Embed)
                {
                    // The cache lives only for this call, so its temp folder and generated files
                    // are released as soon as the slideshow returns.
                    using (var cache = new Cache<EmbedResult>())
                    {
                        // A cancelled token ends this delay with TaskCanceledException, which the
                        // first catch logs at Debug level.
                        await Task.Delay(500, token);
                        await StartEmbed(range, cache, false, _applicationSlideShowSettings.LoopSlideShow, progress, token);
                    }
                }
                else
                {
                    using (var cache = new Cache<FileInfo>())
                    {
                        await StartRealTime(range, cache, false, _applicationSlideShowSettings.LoopSlideShow, token);
                    }
                }
            }
            catch (TaskCanceledException exception)
            {
                _logger.Debug(exception);
                // no-op
            }
            catch (OperationCanceledException exception)
            {
                _logger.Debug(exception);
                // no-op
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
                // no-op
            }
        }

        /// <summary>
        /// Plays from the currently selected slide to the end of the selected file, in automatic
        /// advance mode.
        /// </summary>
        public async Task StartCurrent(IProgress<ProgressData> progress, CancellationToken token)
        {
            try
            {
                await _bgmPlaybackService.Stop();
                var range = new RnSlideRange(_fileSelectionService.SelectedFile.Value);
                // SelectedSlide.Value is dereferenced without a check, so a missing slide
                // selection raises an exception here that the general catch logs.
                range.SelectAllFrom(_slideSelectionService.SelectedSlide.Value.SlideId);
                if (_applicationSlideShowSettings.SlideShowMode == SlideShowMode.Embed)
                {
                    using (var cache = new Cache<EmbedResult>())
                    {
                        await Task.Delay(500, token);
                        await StartEmbed(range, cache, false, _applicationSlideShowSettings.LoopSlideShow, progress, token);
                    }
                }
                else
                {
                    using (var cache = new Cache<FileInfo>())
                    {
                        await StartRealTime(range, cache, false, _applicationSlideShowSettings.LoopSlideShow, token);
                    }
                }
            }
            catch (TaskCanceledException exception)
            {
                _logger.Debug(exception);
                // no-op
            }
            catch (OperationCanceledException exception)
            {
                _logger.Debug(exception);
                // no-op
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
                // no-op
            }
        }

        /// <summary>
        /// Plays only the currently selected slide: AddSelection puts that single slide id into an
        /// otherwise empty range.
        /// </summary>
        public async Task StartSingle(IProgress<ProgressData> progress, CancellationToken token)
        {
            try
            {
                await _bgmPlaybackService.Stop();
                var range = new RnSlideRange(_fileSelectionService.SelectedFile.Value);
                range.AddSelection(_slideSelectionService.SelectedSlide.Value.SlideId);
                if (_applicationSlideShowSettings.SlideShowMode == SlideShowMode.Embed)
                {
                    using (var cache = new Cache<EmbedResult>())
                    {
                        await Task.Delay(500, token);
                        await StartEmbed(range, cache, false, _applicationSlideShowSettings.LoopSlideShow, progress, token);
                    }
                }
                else
                {
                    using (var cache = new Cache<FileInfo>())
                    {
                        await StartRealTime(range, cache, false, _applicationSlideShowSettings.LoopSlideShow, token);
                    }
                }
            }
            catch (TaskCanceledException exception)
            {
                _logger.Debug(exception);
                // no-op
            }
            catch (OperationCanceledException exception)
            {
                _logger.Debug(exception);
                // no-op
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
                // no-op
            }
        }

        /// <summary>
        /// Same range as StartCurrent, but passes isManual as true so slides advance by user input
        /// instead of by timing.
        /// </summary>
        public async Task StartManual(IProgress<ProgressData> progress, CancellationToken token)
        {
            try
            {
                await _bgmPlaybackService.Stop();
                var range = new RnSlideRange(_fileSelectionService.SelectedFile.Value);
                range.SelectAllFrom(_slideSelectionService.SelectedSlide.Value.SlideId);
                if (_applicationSlideShowSettings.SlideShowMode == SlideShowMode.Embed)
                {
                    using (var cache = new Cache<EmbedResult>())
                    {
                        await Task.Delay(500, token);
                        await StartEmbed(range, cache, true, _applicationSlideShowSettings.LoopSlideShow, progress, token);
                    }
                }
                else
                {
                    using (var cache = new Cache<FileInfo>())
                    {
                        await StartRealTime(range, cache, true, _applicationSlideShowSettings.LoopSlideShow, token);
                    }
                }
            }
            catch (TaskCanceledException exception)
            {
                _logger.Debug(exception);
                // no-op
            }
            catch (OperationCanceledException exception)
            {
                _logger.Debug(exception);
                // no-op
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
                // no-op
            }
        }

        /// <summary>
        /// 全講演を前から再生する。
        /// この場合はシークバーなどのスライド位置との関連付けを行わない。
        /// </summary>
        public async Task StartAll(IProgress<ProgressData> progress, CancellationToken token)
        {
            try
            {
                // BGM is stopped once up front and again before each file, since a finished file
                // may have left BGM playing.
                await _bgmPlaybackService.Stop();
                if (_applicationSlideShowSettings.SlideShowMode == SlideShowMode.Embed)
                {
                    await Task.Delay(500, token);
                    using (var cache = new Cache<EmbedResult>())
                    {
                        // In loop mode Enumerate never ends on its own, so this foreach stops only
                        // when a file ends without Complete, the token is cancelled or an
                        // exception escapes. Sharing one cache means a file met again on a later
                        // lap reuses the file it produced earlier.
                        foreach (var file in Enumerate(_fileSelectionService.SelectedFile.Value, _rnFileList, _applicationSlideShowSettings))
                        {
                            await _bgmPlaybackService.Stop();
                            token.ThrowIfCancellationRequested();
                            var range = RnSlideRange.All(file);
                            token.ThrowIfCancellationRequested();
                            // The per-file loop flag is false because looping across files is
                            // handled by Enumerate; a looping single file would never reach the
                            // next one.
                            var ssResult = await StartEmbed(range, cache, false, false, progress, token).ConfigureAwait(false);
                            if (ssResult != SlideShowResult.Complete)
                            {
                                // Turning any non-Complete result into OperationCanceledException
                                // stops the whole sequence and lands in the Debug-level catch
                                // below.
                                throw new OperationCanceledException();
                            }
                        }
                    }
                }
                else
                {
                    using (var cache = new Cache<FileInfo>())
                    {
                        foreach (var file in Enumerate(_fileSelectionService.SelectedFile.Value, _rnFileList, _applicationSlideShowSettings))
                        {
                            await _bgmPlaybackService.Stop();
                            token.ThrowIfCancellationRequested();
                            var range = RnSlideRange.All(file);
                            token.ThrowIfCancellationRequested();
                            var ssResult = await StartRealTime(range, cache, false, false, token).ConfigureAwait(false);
                            if (ssResult != SlideShowResult.Complete)
                            {
                                throw new OperationCanceledException();
                            }
                        }
                    }
                }
            }
            catch (TaskCanceledException exception)
            {
                _logger.Debug(exception);
                // no-op
            }
            catch (OperationCanceledException exception)
            {
                _logger.Debug(exception);
                // no-op
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
                // no-op
            }
        }

        /// <summary>
        /// Prepares, runs and closes one embed-mode slideshow and returns how it ended, or Cancel
        /// for any exception. Progress has two stages, stopping the BGM and embedding narration;
        /// the embed stage is reported only when the cache has no usable file.
        /// </summary>
        private async Task<SlideShowResult> StartEmbed(RnSlideRange slideRange, Cache<EmbedResult> cache, bool isManual, bool loopSlideShow, IProgress<ProgressData> progress, CancellationToken token)
        {
            try
            {
                _logger.Trace($"Start slideshow {slideRange}. InFileLoop = {loopSlideShow}");

                var prog = new ProgressDataHelper()
                    .Append(out var stop)
                    .Append(out var embed);

                progress.FixProgress(prog.Advance(stop)).Report(0, "BGM停止");
                await _bgmPlaybackService.Stop();
                await Task.Yield();

                // A cached result counts only while its file still exists, so a file removed from
                // the temp folder is embedded again.
                if (!cache.TryResolve(slideRange.RnFile, out var embedResult) || !File.Exists(embedResult.Path))
                {
                    progress.FixProgress(prog.Advance(embed)).Report(0, "ナレーション埋め込み");
                    // The embedded presentation is written inside the cache's temp folder, which
                    // ties its lifetime to the cache.
                    embedResult = await Embed(slideRange, cache.TempFolder, token);
                    cache.Register(slideRange.RnFile, embedResult);
                    await Task.Yield();
                }

                using (var presentation = new PptPresentation(embedResult.Path, _pptApplication))
                using (var slideShowPlayer = new SlideShowPlayer(_pptApplication, token))
                {
                    // Applies manual or timing advance before the show starts; the file's total
                    // duration is converted to seconds for the timing mode.
                    ReadyForEmbedSlideShownPresentation(presentation, isManual, (float)slideRange.RnFile.Duration.TotalSeconds, embedResult, _applicationSlideShowSettings.SlideShowType);

                    token.ThrowIfCancellationRequested();
                    var tcs = new TaskCompletionSource<SlideShowResult>();
                    // The handler is attached before Start so an End raised while the show is
                    // starting still completes the task.
                    slideShowPlayer.End += (sender, args) => tcs.SetResult(args);
                    slideShowPlayer.Start(presentation, loopSlideShow);
                    // Waits until the slideshow player reports its end; the result it passes (such
                    // as Complete) becomes this method's return value.
                    var result = await tcs.Task.ConfigureAwait(false);
                    _logger.Trace($"End slideshow {slideRange}. result = {result}.");
                    // The presentation is closed and EnsureClose is called with the same path
                    // before the using blocks dispose the wrappers.
                    presentation.Close();
                    _pptApplication.EnsureClose(embedResult.Path);
                    return result;
                }
            }
            catch (TaskCanceledException exception)
            {
                _logger.Debug(exception);
                return SlideShowResult.Cancel;
            }
            catch (OperationCanceledException exception)
            {
                _logger.Debug(exception);
                return SlideShowResult.Cancel;
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
                return SlideShowResult.Cancel;
            }

        }

        /// <summary>
        /// Runs one real-time slideshow on a plain copy of the file, narrating each slide as it is
        /// shown rather than embedding audio. Returns Cancel for any exception, like StartEmbed.
        /// </summary>
        private async Task<SlideShowResult> StartRealTime(RnSlideRange slideRange, Cache<FileInfo> cache, bool isManual, bool loopSlideShow, CancellationToken token)
        {
            try
            {
                _logger.Trace($"Start slideshow {slideRange}. InFileLoop = {loopSlideShow}");

                await _bgmPlaybackService.Stop();
                await Task.Yield();
                if (!cache.TryResolve(slideRange.RnFile, out var tempPptx) || !tempPptx.Exists)
                {
                    // The copy goes into the cache's temp folder under a file name built from the
                    // RnFile's name and extension by GetNumberedFile.
                    tempPptx = cache.TempFolder.GetNumberedFile(Path.GetFileNameWithoutExtension(slideRange.RnFile.Name), Path.GetExtension(slideRange.RnFile.Name));
                    File.Copy(slideRange.RnFile.FullPath, tempPptx.FullName);
                    // FileInfo caches file state, so Refresh is needed for Exists to report the
                    // new copy on later TryResolve checks.
                    tempPptx.Refresh();
                    cache.Register(slideRange.RnFile, tempPptx);
                    await Task.Yield();
                }

                using (var presentation = new PptPresentation(tempPptx.FullName, _pptApplication))
                using (var slideShowPlayer = new SlideShowPlayer(_pptApplication, token))
                {
                    // The presentation is edited before narration info is built, so the slideshow
                    // settings are in place before the context starts it.
                    ReadyForRealTimeSlideShow(presentation, slideRange, isManual, (float)slideRange.RnFile.Duration.TotalSeconds, _applicationSlideShowSettings.SlideShowType);

                    // Narration info covers every slide of the file, not only the range; the
                    // iterator walks that list while the show runs.
                    var embedInfo = await CreateEmbedInfo(slideRange, token).ConfigureAwait(false);
                    token.ThrowIfCancellationRequested();
                    await Task.Yield();
                    var iterator = new RtSlideShowNarrationIterator(embedInfo);
                    using (var ctx = new RealTimeFileSlideShowContext(iterator, slideShowPlayer, isManual, new RealTimeSlideShowPlayer(slideRange.RnFile.Language, _voiceService, _playingSettingsProvider, _playerSetting, _captionSettings, token), _playerSetting, _bgmPlaybackService, token))
                    {
                        // The caption service receives the context before Start so captions can
                        // follow the narration from the first slide.
                        await _captionService.ShowCaption(ctx).ConfigureAwait(false);
                        var result = await ctx.Start(presentation, loopSlideShow).ConfigureAwait(false);
                        _logger.Trace($"End slideshow {slideRange}. result = {result}.");
                        return result;
                    }
                }
            }
            catch (TaskCanceledException exception)
            {
                _logger.Debug(exception);
                return SlideShowResult.Cancel;
            }
            catch (OperationCanceledException exception)
            {
                _logger.Debug(exception);
                return SlideShowResult.Cancel;
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
                return SlideShowResult.Cancel;
            }

        }

        /// <summary>
        /// Variant of StartRealTime that reads the loop setting directly from the application
        /// settings and uses RealTimeFileSlideShowContext2, which builds its own narration player
        /// from the voice and caption settings and is driven through Run.
        /// </summary>
        private async Task<SlideShowResult> StartRealTime2(RnSlideRange slideRange, Cache<FileInfo> cache, bool isManual, CancellationToken token)
        {
            try
            {
                _logger.Trace($"Start slideshow {slideRange}. InFileLoop = {_applicationSlideShowSettings.LoopSlideShow}");

                await _bgmPlaybackService.Stop();
                if (!cache.TryResolve(slideRange.RnFile, out var tempPptx) || !tempPptx.Exists)
                {
                    tempPptx = cache.TempFolder.GetNumberedFile(Path.GetFileNameWithoutExtension(slideRange.RnFile.Name), Path.GetExtension(slideRange.RnFile.Name));
                    File.Copy(slideRange.RnFile.FullPath, tempPptx.FullName);
                    tempPptx.Refresh();
                    cache.Register(slideRange.RnFile, tempPptx);
                }

                using (var presentation = new PptPresentation(tempPptx.FullName, _pptApplication))
                using (var slideShowPlayer = new SlideShowPlayer(_pptApplication, token))
                {
                    ReadyForRealTimeSlideShow(presentation, slideRange, isManual, (float)slideRange.RnFile.Duration.TotalSeconds, _applicationSlideShowSettings.SlideShowType);

                    var embedInfo = await CreateEmbedInfo(slideRange, token).ConfigureAwait(false);
                    token.ThrowIfCancellationRequested();
                    await Task.Yield();
                    var iterator = new RtSlideShowNarrationIterator(embedInfo);
                    using (var ctx = new RealTimeFileSlideShowContext2(slideRange.RnFile.Language, _voiceService, _playingSettingsProvider, _captionSettings, iterator, slideShowPlayer, isManual, _playerSetting, _bgmPlaybackService, token))
                    {
                        await _captionService.ShowCaption(ctx).ConfigureAwait(false);
                        var result = await ctx.Run(presentation, _applicationSlideShowSettings.LoopSlideShow).ConfigureAwait(false);
                        _logger.Trace($"End slideshow {slideRange}. result = {result}.");
                        return result;
                    }
                }
            }
            catch (TaskCanceledException exception)
            {
                _logger.Debug(exception);
                return SlideShowResult.Cancel;
            }
            catch (OperationCanceledException exception)
            {
                _logger.Debug(exception);
                return SlideShowResult.Cancel;
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
                return SlideShowResult.Cancel;
            }

        }

        /// <summary>
        /// Asks EmbedService for a narrated copy of the range in workingDirectory, with BGM placed
        /// on a BGM slide; cancellation is checked before and after the edit.
        /// </summary>
        private async Task<EmbedResult> Embed(RnSlideRange slideRange, DirectoryInfo workingDirectory, CancellationToken token)
        {
            _logger.Trace($"Creating slideshow {slideRange}");

            token.ThrowIfCancellationRequested();
            var request = new EmbedRequest(slideRange, _captionSettings, workingDirectory, false, default, new BgmEmbedOption(BgmEmbedMode.EmbedToBgmSlide), false, 10);
            var newFile = await _embedService.Edit(request, token).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();
            return newFile;
        }

        /// <summary>
        /// Builds one SlideEmbedInfo per slide of the whole file, in file order, from the slide's
        /// note split by the text splitter and its effect infos. Only the first slide of the range
        /// is given the file's BGM path and volume: for a range starting at slide 3, slide 3
        /// carries the BGM and slides 1, 2, 4 and later do not.
        /// </summary>
        private async Task<IReadOnlyList<SlideEmbedInfo>> CreateEmbedInfo(RnSlideRange slideRange, CancellationToken token)
        {
            var chainList = new List<SlideEmbedInfo>();
            var playSlides = slideRange.GetSlides().FirstOrDefault();
            foreach (var slide in slideRange.RnFile.RnSlides)
            {
                var result = await _textSplitter.Split(slide.Note, token).ConfigureAwait(false);
                var slideEmbedInfo = EmbedInfoFactory.Create(slide, result, slide.EffectInfos);
                if (slide.Equals(playSlides))
                {
                    slideEmbedInfo.Bgm = BgmInfo.Create(slideRange.RnFile.BgmPath, slideRange.RnFile.BgmVolume, BgmOption.None);
                }

                chainList.Add(slideEmbedInfo);
            }
            return chainList;
        }

        /// <summary>
        /// The loop setting is read once here, when the sequence is created, not again while it is
        /// enumerated.
        /// </summary>
        private IEnumerable<RnFile> Enumerate(RnFile firstFile, RnFileList fileList, IApplicationSlideShowSettings applicationSlideShowSettings)
        {
            if (applicationSlideShowSettings.LoopSlideShow)
            {
                _logger.Debug($"Loop Mode.");
                return EnumerateLoop(firstFile, fileList);
            }
            
            _logger.Debug($"Normal Mode.");
            return EnumerateNoLoop(firstFile, fileList);
        }

        /// <summary>
        /// Lazily yields the first file when enabled, then follows GetRelatedItem(prev, 1) until it
        /// returns null, skipping disabled files. With files A, B (disabled), C and first file A,
        /// the sequence is A, C.
        /// </summary>
        private IEnumerable<RnFile> EnumerateNoLoop(RnFile firstFile, RnFileList fileList)
        {
            _logger.Trace<RnFile>("First Item {0}.", firstFile);
            if (firstFile.Enable)
            {
                yield return firstFile;
            }
            else
            {
                _logger.Debug("First Item {0} is skipped.", firstFile.FullPath);
            }

            var prev = firstFile;
            while (true)
            {
                var next = fileList.GetRelatedItem(prev, 1);
                if (next == null)
                {
                    _logger.Debug("Next item is null.");
                    yield break;
                }

                _logger.Trace("Next item is {0}.", next);

                if (next.Enable)
                {
                    _logger.Debug("Yield return Next Item {0}.", next.FullPath);
                    yield return next;
                }
                else
                {
                    _logger.Debug("Next Item {0} is skipped.", next.FullPath);
                }

                // Disabled files still become prev, so the walk moves past them instead of asking
                // for the same neighbour again.
                prev = next;
            }
        }

        /// <summary>
        /// Like EnumerateNoLoop but uses GetRelatedItemLoop, and ends only when a neighbour is null
        /// or a full lap yielded nothing. yieldedInLap records whether an enabled file was yielded
        /// since the walk last passed firstFile.
        /// </summary>
        private IEnumerable<RnFile> EnumerateLoop(RnFile firstFile, RnFileList fileList)
        {
            _logger.Debug("First Item {0}.", firstFile);
            var yieldedInLap = firstFile.Enable;
            if (firstFile.Enable)
            {
                yield return firstFile;
            }
            else
            {
                _logger.Debug("First Item {0} is skipped.", firstFile.FullPath);
            }

            var prev = firstFile;
            while (true)
            {
                var next = fileList.GetRelatedItemLoop(prev, 1);
                if (next == null)
                {
                    _logger.Debug("Next item is null.");
                    yield break;
                }

                _logger.Trace("Next item is {0}.", next);

                // Reaching firstFile again closes a lap. For A and B both disabled, nothing is
                // yielded, the walk returns to A with the flag false and the sequence ends instead
                // of cycling forever.
                if (next.Equals(firstFile))
                {
                    if (!yieldedInLap)
                    {
                        _logger.Debug("No enabled item in list.");
                        yield break;
                    }

                    // The flag is reset for the new lap; if firstFile itself is enabled it is set
                    // again just below when it is yielded.
                    yieldedInLap = false;
                }

                if (next.Enable)
                {
                    yieldedInLap = true;
                    _logger.Debug("Yield return Next Item {0}.", next.FullPath);
                    yield return next;
                }
                else
                {
                    _logger.Debug("Next Item {0} is skipped.", next.FullPath);
                }

                prev = next;
            }
        }

        /// <summary>
        /// Puts every slide in the range on click effects and manual transitions and turns on
        /// control mode, so slides advance only when the real-time context moves them. SetSaved
        /// runs after all edits; duration is accepted but not used here.
        /// </summary>
        private static void ReadyForRealTimeSlideShow(PptPresentation self, RnSlideRange slideRange, bool isManual, float duration, SlideShowType slideShowType)
        {
            var editor = self.GetPresentationEditor();
            editor.SetSlidesAllEffectsClickMode(slideRange.SlideIds);
            editor.SetSlidesTransitionManualAdvanceMode(slideRange.SlideIds);

            editor.SetSlideShowType(slideShowType, isManual);

            editor.SetSlideRange(slideRange.SlideIds);
            editor.SetManualAdvanceMode();
            editor.SetControlMode(true);

            self.SetSaved();
        }

        /// <summary>
        /// Configures an embedded presentation for the chosen advance mode: manual mode puts the
        /// embedded slides on manual transitions with control mode, while automatic mode uses
        /// timing transitions based on duration.
        /// </summary>
        private static void ReadyForEmbedSlideShownPresentation(PptPresentation self, bool isManual, float duration, EmbedResult embedded, SlideShowType slideShowType)
        {
            var editor = self.GetPresentationEditor();

            if (isManual)
            {
                editor.SetSlidesTransitionManualAdvanceMode(embedded.GetEmbedSlideIds());
                editor.SetSlideShowTypeManual(slideShowType);
                editor.SetControlMode(true);
                editor.SetManualAdvanceMode();
            }
            else
            {
                editor.SetSlidesTransitionTimingAdvanceMode(embedded.GetEmbedSlideIds(), duration);
                editor.SetSlideShowTypeNormal(slideShowType);
                editor.SetTimingAdvanceMode();
            }

            // When embedding produced a BGM slide, that slide is marked as such; the final range
            // then covers the BGM slide and the narrated slides together.
            if (embedded.FileBgmSlideEmbedResult is not null)
            {
                self.GetSlideEditor(embedded.FileBgmSlideEmbedResult.BgmSlideId).SetBgmSlide();
            }

            editor.SetSlideRange(embedded.GetBgmAndEmbedSlideIds());
        }

    }
}
