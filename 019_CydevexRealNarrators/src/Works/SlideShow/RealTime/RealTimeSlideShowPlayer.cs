/*
 * Turns each slide-show moment into one narration play and reports its end through events. Slide
 * start, with-animation, after-animation, slide-end and bookmark narration each build their own
 * NarrationPlay and register it in a shared list while it runs. Each play always reports Complete,
 * Cancel or Error unless the parent token was already cancelled. Pause, StopAll and Wait reach
 * every running play through the two lists, guarded by one lock. Captions from each play are
 * forwarded through ShowCaption, and Dispose stops all plays.
 */
using NLog;
using Cydevex.RealNarrators.Edit;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.Audio.Player;
using Cydevex.RealNarrators.PptApp.Playback;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.Voices;

namespace Cydevex.RealNarrators.Works.SlideShow.RealTime
{
    /// <summary>
    /// Several plays may run at once, since each Play method is an async void that returns to its
    /// caller at its first await. The lists hold whichever plays have not yet finished.
    /// </summary>
    internal class RealTimeSlideShowPlayer : IDisposable
    {
        /// <summary>
        /// Passed to every NarrationPlay.Run as the reading language.
        /// </summary>
        private readonly KnownLanguage _language;

        private readonly VoiceService _voiceService;

        private readonly PlayingSettingsProvider _playingSettingsProvider;

        private readonly ISoundPlayerFactory _soundPlayerFactory;

        private readonly CopiedCaptionSettings _captionSettings;

        /// <summary>
        /// Checked before any play starts and handed to every NarrationPlay, so one cancellation of
        /// this token reaches every play this player creates.
        /// </summary>
        private readonly CancellationToken _parentToken;
        
        private readonly Logger _logger;

        private readonly CompositeDisposable d = new CompositeDisposable();

        /// <summary>
        /// Guards both AnimationPlay and BookmarkPlay. The Play methods add and remove under it,
        /// and Pause, Resume, StopAll and Wait enumerate under it.
        /// </summary>
        private readonly object _collectionLock = new object();

        /// <summary>
        /// Holds the running slide-start, with-animation, after-animation and slide-end plays. Each
        /// Play method removes its entry in its finally block.
        /// </summary>
        private List<NarrationPlay> AnimationPlay { get; } = new List<NarrationPlay>();

        /// <summary>
        /// Holds only bookmark plays, kept apart so their endings go to PlayBookMarkFinished
        /// instead of PlayFinished.
        /// </summary>
        private List<NarrationPlay> BookmarkPlay { get; } = new List<NarrationPlay>();

        public RealTimeSlideShowPlayer(
            KnownLanguage language,
            VoiceService voiceService,
            PlayingSettingsProvider playingSettingsProvider,
            ISoundPlayerFactory soundPlayerFactory,
            CopiedCaptionSettings captionSettings,
            CancellationToken parentToken)
        {
            _language = language;
            _voiceService = voiceService;
            _playingSettingsProvider = playingSettingsProvider;
            _soundPlayerFactory = soundPlayerFactory;
            _captionSettings = captionSettings;
            _parentToken = parentToken;

            _logger = LogManager.GetCurrentClassLogger();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised through Raise for every non-bookmark play. The state in the arguments tells which
        /// Play method finished.
        /// </summary>
        public event EventHandler<RealTimeSlideShowPlayerEventArgs> PlayFinished;

        public event EventHandler<RealTimeSlideShowPlayerEventArgs> PlayBookMarkFinished;

        public event EventHandler<string> ShowCaption;

        /// <summary>
        /// Set by Pause and cleared by Resume. Its value at the moment a play starts is passed into
        /// NarrationPlay.Run.
        /// </summary>
        public bool SideShowPause { get; private set; }

        /// <summary>
        /// Narrates the slide-start part and raises PlayFinished with SlideStartEnd once it ends.
        /// </summary>
        public async void PlayOnSlideStart(
            SlideStartPlaySource startPlaySource,
            SlideShowPosition position)
        {
            // With the parent token already cancelled, the method returns without raising any
            // event, so a listener waiting for SlideStartEnd gets nothing.
            if (_parentToken.IsCancellationRequested)
            {
                return;
            }

            // Only this null path awaits before raising, with ConfigureAwait(false). As a result
            // the Complete event fires after the method has returned to its caller, on a pool
            // thread, not inline as the other methods' null paths do.
            if (startPlaySource == null)
            {
                await Task.Delay(10).ConfigureAwait(false);
                Raise(RealTimeSlideShowPlayerState.SlideStartEnd, AnimationPlayResult.Complete, position);
                return;
            }

            var play = new NarrationPlay(_voiceService, _playingSettingsProvider, _soundPlayerFactory, _captionSettings, _parentToken);
            try
            {
                play.ShowCaption += OnShowCaption;

                // The play is registered before Run so that Pause, StopAll or Wait called during
                // playback can reach it.
                lock (_collectionLock)
                {
                    AnimationPlay.Add(play);
                }

                // SideShowPause is read once here. A later Pause or Resume reaches this play only
                // through the loop over the lists.
                await play.Run(startPlaySource.GetReadingInfos(), startPlaySource.GetPreviousReadingInfos(), _language, SideShowPause);

                Raise(RealTimeSlideShowPlayerState.SlideStartEnd, AnimationPlayResult.Complete, position);
            }
            catch (TaskCanceledException tc)
            {
                _logger.Trace(tc);
                Raise(RealTimeSlideShowPlayerState.SlideStartEnd, AnimationPlayResult.Cancel, position);
            }
            catch (OperationCanceledException oo)
            {
                _logger.Trace(oo);
                Raise(RealTimeSlideShowPlayerState.SlideStartEnd, AnimationPlayResult.Cancel, position);
            }
            catch (Exception ee)
            {
                _logger.Error(ee);
                Raise(RealTimeSlideShowPlayerState.SlideStartEnd, AnimationPlayResult.Error, position);
            }
            finally
            {
                // Runs on every outcome, so the handler is detached and the list no longer holds
                // the finished play.
                play.ShowCaption -= OnShowCaption;

                lock (_collectionLock)
                {
                    AnimationPlay.Remove(play);
                }
            }
        }

        /// <summary>
        /// Plays a block only when its option is WithAnimation. PlayAfterAnimation plays only when
        /// it is not, so for any one block exactly one of the two narrates and the other reports
        /// Complete at once.
        /// </summary>
        public async void PlayWithAnimation(
            PlaySource block,
            SlideShowPosition position)
        {
            if (_parentToken.IsCancellationRequested)
            {
                return;
            }

            if (block == null)
            {
                Raise(RealTimeSlideShowPlayerState.WithAnimationEnd, AnimationPlayResult.Complete, position);
                return;
            }

            // A block set to play after the animation is skipped here but still reported as
            // Complete with WithAnimationEnd.
            if (block.BlockEmbedInfo.Option != EffectOption.WithAnimation)
            {
                Raise(RealTimeSlideShowPlayerState.WithAnimationEnd, AnimationPlayResult.Complete, position);
                return;
            }

            var play = new NarrationPlay(_voiceService, _playingSettingsProvider, _soundPlayerFactory, _captionSettings, _parentToken);
            try
            {
                play.ShowCaption += OnShowCaption;

                lock (_collectionLock)
                {
                    AnimationPlay.Add(play);
                }

                await play.Run(block.GetReadingInfos(), block.GetPreviousReadingInfos(), _language, SideShowPause);

                Raise(RealTimeSlideShowPlayerState.WithAnimationEnd, AnimationPlayResult.Complete, position);
            }
            catch (TaskCanceledException tc)
            {
                _logger.Trace(tc);
                Raise(RealTimeSlideShowPlayerState.WithAnimationEnd, AnimationPlayResult.Cancel, position);
            }
            catch (OperationCanceledException oo)
            {
                _logger.Trace(oo);
                Raise(RealTimeSlideShowPlayerState.WithAnimationEnd, AnimationPlayResult.Cancel, position);
            }
            catch (Exception ee)
            {
                _logger.Error(ee);
                Raise(RealTimeSlideShowPlayerState.WithAnimationEnd, AnimationPlayResult.Error, position);
            }
            finally
            {
                play.ShowCaption -= OnShowCaption;

                lock (_collectionLock)
                {
                    AnimationPlay.Remove(play);
                }
            }
        }

        /// <summary>
        /// Counterpart of PlayWithAnimation, which raises AfterAnimationEnd.
        /// </summary>
        public async void PlayAfterAnimation(
            PlaySource playSource,
            SlideShowPosition position)
        {
            if (_parentToken.IsCancellationRequested)
            {
                return;
            }

            if (playSource == null)
            {
                Raise(RealTimeSlideShowPlayerState.AfterAnimationEnd, AnimationPlayResult.Complete, position);
                return;
            }

            // 設定が「アニメーションと同時」の場合は再生しない
            if (playSource.BlockEmbedInfo.Option == EffectOption.WithAnimation)
            {
                Raise(RealTimeSlideShowPlayerState.AfterAnimationEnd, AnimationPlayResult.Complete, position);
                return;
            }

            var play = new NarrationPlay(_voiceService, _playingSettingsProvider, _soundPlayerFactory, _captionSettings, _parentToken);
            try
            {
                play.ShowCaption += OnShowCaption;

                lock (_collectionLock)
                {
                    AnimationPlay.Add(play);
                }

                await play.Run(playSource.GetReadingInfos(), playSource.GetPreviousReadingInfos(), _language, SideShowPause);

                Raise(RealTimeSlideShowPlayerState.AfterAnimationEnd, AnimationPlayResult.Complete, position);
            }
            catch (TaskCanceledException tc)
            {
                _logger.Trace(tc);
                Raise(RealTimeSlideShowPlayerState.AfterAnimationEnd, AnimationPlayResult.Cancel, position);
            }
            catch (OperationCanceledException oo)
            {
                _logger.Trace(oo);
                Raise(RealTimeSlideShowPlayerState.AfterAnimationEnd, AnimationPlayResult.Cancel, position);
            }
            catch (Exception ee)
            {
                _logger.Error(ee);
                Raise(RealTimeSlideShowPlayerState.AfterAnimationEnd, AnimationPlayResult.Error, position);
            }
            finally
            {
                play.ShowCaption -= OnShowCaption;

                lock (_collectionLock)
                {
                    AnimationPlay.Remove(play);
                }
            }
        }

        /// <summary>
        /// Same sequence as the other slide points, ending with EndSlideEnd.
        /// </summary>
        public async void PlayOnSlideEnd(
            SlideEndPlaySource slideEndPlaySource,
            SlideShowPosition position)
        {
            if (_parentToken.IsCancellationRequested)
            {
                return;
            }

            if (slideEndPlaySource == null)
            {
                Raise(RealTimeSlideShowPlayerState.EndSlideEnd, AnimationPlayResult.Complete, position);
                return;
            }

            var play = new NarrationPlay(_voiceService, _playingSettingsProvider, _soundPlayerFactory, _captionSettings, _parentToken);
            try
            {
                play.ShowCaption += OnShowCaption;

                lock (_collectionLock)
                {
                    AnimationPlay.Add(play);
                }

                await play.Run(slideEndPlaySource.GetReadingInfos(), slideEndPlaySource.GetPreviousReadingInfos(), _language, SideShowPause);

                Raise(RealTimeSlideShowPlayerState.EndSlideEnd, AnimationPlayResult.Complete, position);
            }
            catch (TaskCanceledException tc)
            {
                _logger.Trace(tc);
                Raise(RealTimeSlideShowPlayerState.EndSlideEnd, AnimationPlayResult.Cancel, position);
            }
            catch (OperationCanceledException oo)
            {
                _logger.Trace(oo);
                Raise(RealTimeSlideShowPlayerState.EndSlideEnd, AnimationPlayResult.Cancel, position);
            }
            catch (Exception ee)
            {
                _logger.Error(ee);
                Raise(RealTimeSlideShowPlayerState.EndSlideEnd, AnimationPlayResult.Error, position);
            }
            finally
            {
                play.ShowCaption -= OnShowCaption;

                lock (_collectionLock)
                {
                    AnimationPlay.Remove(play);
                }
            }
        }

        /// <summary>
        /// Narrates a bookmark's text and reports through PlayBookMarkFinished instead of
        /// PlayFinished.
        /// </summary>
        public async void PlayBookMark(
            BookmarkEmbedInfo bookmark,
            SlideShowPosition position)
        {
            if (_parentToken.IsCancellationRequested)
            {
                return;
            }

            if (bookmark == null)
            {
                RaiseBookMark(AnimationPlayResult.Complete, position);
                return;
            }

            var play = new NarrationPlay(_voiceService, _playingSettingsProvider, _soundPlayerFactory, _captionSettings, _parentToken);
            try
            {
                play.ShowCaption += OnShowCaption;

                lock (_collectionLock)
                {
                    BookmarkPlay.Add(play);
                }

                // A bookmark passes its Narration directly, with null as the previous reading
                // infos.
                await play.Run(bookmark.Narration, null, _language, SideShowPause);

                RaiseBookMark(AnimationPlayResult.Complete, position);
            }
            catch (TaskCanceledException tc)
            {
                _logger.Trace(tc);
                RaiseBookMark(AnimationPlayResult.Cancel, position);
            }
            catch (OperationCanceledException oo)
            {
                _logger.Trace(oo);
                RaiseBookMark(AnimationPlayResult.Cancel, position);
            }
            catch (Exception ee)
            {
                _logger.Error(ee);
                RaiseBookMark(AnimationPlayResult.Error, position);
            }
            finally
            {
                play.ShowCaption -= OnShowCaption;

                lock (_collectionLock)
                {
                    BookmarkPlay.Remove(play);
                }
            }
        }

        /// <summary>
        /// Sets the flag for plays started later, then calls Pause on the sound player of every
        /// running play in both lists.
        /// </summary>
        public void Pause()
        {
            SideShowPause = true;
            lock (_collectionLock)
            {
                // SlideShowPlayer may be null for a play that has no sound player yet, hence the
                // null-conditional call below.
                var players = AnimationPlay.Concat(BookmarkPlay).Select(x => x.SlideShowPlayer);
                foreach (ISoundPlayer sp in players)
                {
                    sp?.Pause();
                }
            }
        }

        /// <summary>
        /// Clears SideShowPause, so plays started from now on receive false in Run.
        /// </summary>
        public void Resume()
        {
            SideShowPause = false;
            lock (_collectionLock)
            {
                var players = AnimationPlay.Concat(BookmarkPlay).Select(x => x.SlideShowPlayer);
                foreach (ISoundPlayer sp in players)
                {
                    sp?.Resume();
                }
            }
        }

        /// <summary>
        /// Cancels each running play's own TokenSource. A play whose Run then throws a cancellation
        /// exception reports Cancel through its catch block and leaves its list in the finally.
        /// Plays started after this call are not affected.
        /// </summary>
        public void StopAll()
        {
            _logger.Trace("Cancel playback...");

            lock (_collectionLock)
            {
                foreach (NarrationPlay t in AnimationPlay.Concat(BookmarkPlay))
                {
                    t.TokenSource.Cancel();
                }
            }
        }

        /// <summary>
        /// Blocks the calling thread until the tasks of all plays listed at the moment of the call
        /// have finished.
        /// </summary>
        public void Wait()
        {
            _logger.Trace("Wait playback...");

            lock (_collectionLock)
            {
                // Null tasks are filtered out, because Task.WaitAll needs non-null elements.
                Task.WaitAll(AnimationPlay.Concat(BookmarkPlay).Select(x => x.Task).Where(t => t != null).ToArray());
            }
        }

        /// <summary>
        /// Cancels running plays without waiting for them, then disposes the composite.
        /// </summary>
        public void Dispose()
        {
            StopAll();

            d.Dispose();
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPlayFinished(RealTimeSlideShowPlayerEventArgs e)
        {
            PlayFinished?.Invoke(this, e);
        }

        protected virtual void OnPlayBookMarkFinished(RealTimeSlideShowPlayerEventArgs e)
        {
            PlayBookMarkFinished?.Invoke(this, e);
        }

        private void OnShowCaption(object sender, string e)
        {
            ShowCaption?.Invoke(sender, e);
        }

        /// <summary>
        /// Wraps the state, result and position in one argument object and raises PlayFinished
        /// synchronously on the current thread.
        /// </summary>
        private void Raise(
            RealTimeSlideShowPlayerState state,
            AnimationPlayResult result,
            SlideShowPosition position)
        {
            var playerArgs = new RealTimeSlideShowPlayerEventArgs(state, result, position);
            OnPlayFinished(playerArgs);
        }

        /// <summary>
        /// Always sends WithAnimationEnd as the state, so bookmark listeners tell results apart by
        /// result and position only.
        /// </summary>
        private void RaiseBookMark(
            AnimationPlayResult result,
            SlideShowPosition position)
        {
            var playerArgs = new RealTimeSlideShowPlayerEventArgs(RealTimeSlideShowPlayerState.WithAnimationEnd, result, position);
            OnPlayBookMarkFinished(playerArgs);
        }
    }
}
