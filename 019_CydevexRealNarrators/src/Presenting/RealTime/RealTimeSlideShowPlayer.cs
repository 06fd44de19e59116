/*
 * Runs one narration playback per slide-show trigger and turns each run's outcome into an event.
 * The triggers are slide start, a synchronized or a following animation, slide end, and bookmarks.
 * Each Play method builds a NarrationPlay, keeps it in AnimationPlay or BookmarkPlay while it
 * runs, awaits it, then raises PlayFinished or PlayBookMarkFinished with Complete, Cancel or Error
 * plus the position. Pause, Resume, StopAll and Wait act on every tracked play, and the shared
 * SideShowPause flag is handed to each new run when it starts. Caption text from every run is
 * forwarded through ShowCaption.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.Audio.Player;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.Presenting.Events;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.PptApp.Playback;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.Voices;

namespace Cydevex.RealNarrators.Presenting.RealTime
{
    class RealTimeSlideShowPlayer : IDisposable
    {
        private readonly KnownLanguage _language;
        private readonly VoiceService _voiceService;
        private readonly PlayingSettingsProvider _playingSettingsProvider;
        private readonly IPlayerSetting _playerSetting;
        private readonly ICaptionSettings _captionSettings;
        /// <summary>
        /// Checked at the start of every Play method and passed to each NarrationPlay, so once it
        /// is cancelled no new run starts.
        /// </summary>
        private readonly CancellationToken _parentToken;
        private readonly Logger _logger;

        /// <summary>
        /// Disposed together with the player in Dispose, after all playback has been stopped.
        /// </summary>
        private readonly System.Reactive.Disposables.CompositeDisposable d = new System.Reactive.Disposables.CompositeDisposable();

        /// <summary>
        /// Holds the runs for slide start, with/after animation and slide end; each is added before
        /// its Run is awaited and removed in finally, so the list only holds plays still in
        /// progress.
        /// </summary>
        private List<NarrationPlay> AnimationPlay { get; } = new List<NarrationPlay>();

        /// <summary>
        /// Bookmark runs are kept apart from AnimationPlay but are combined with it by Pause,
        /// Resume, StopAll and Wait.
        /// </summary>
        private List<NarrationPlay> BookmarkPlay { get; } = new List<NarrationPlay>();

        /// <summary>
        /// Only stores the dependencies; every Play call builds its own NarrationPlay from them.
        /// </summary>
        public RealTimeSlideShowPlayer(KnownLanguage language, VoiceService voiceService, PlayingSettingsProvider playingSettingsProvider, IPlayerSetting playerSetting, ICaptionSettings captionSettings, CancellationToken parentToken)
        {
            _language = language;
            _voiceService = voiceService;
            _playingSettingsProvider = playingSettingsProvider;
            _playerSetting = playerSetting;
            _captionSettings = captionSettings;
            _parentToken = parentToken;
            _logger = LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// Set by Pause and cleared by Resume and StopAll; its value at the moment a Play method
        /// reaches Run is what that run receives.
        /// </summary>
        public bool SideShowPause { get; private set; }

        /// <summary>
        /// Declared async void, so the caller cannot await it; the outcome arrives only as a
        /// PlayFinished event with state SlideStartEnd, and every exception is caught so none
        /// escapes.
        /// </summary>
        public async void PlayOnSlideStart(SlideStartPlaySource startPlaySource, SlideShowPosition position)
        {
            // With the parent token already cancelled nothing plays and no event is raised at all,
            // so a listener waiting for SlideStartEnd gets no notice.
            if (_parentToken.IsCancellationRequested)
            {
                return;
            }

            // Unlike the other Play methods, a missing source reports Complete only after a short
            // delay rather than at once.
            if (startPlaySource == null)
            {
                // スタート音声が見つからない場合も、アニメーションが省略されない?ように、ごく短時間待機
                await Task.Delay(10).ConfigureAwait(false);

                Raise(RealTimeSlideShowPlayerState.SlideStartEnd, AnimationPlayResult.Complete, position);
                return;
            }

            var play = new NarrationPlay(_voiceService, _playingSettingsProvider, _captionSettings, _playerSetting, _parentToken);

            try
            {
                // Subscribed before Run so the first caption is not missed; the handler is
                // detached again in finally.
                play.ShowCaption += OnShowCaption;

                // Added before awaiting so that Pause, Resume, StopAll and Wait issued during
                // playback can reach this run.
                AnimationPlay.Add(play);

                await play.Run(startPlaySource.GetReadingInfos(), startPlaySource.GetPreviousReadingInfos(), _language, SideShowPause);

                Raise(RealTimeSlideShowPlayerState.SlideStartEnd, AnimationPlayResult.Complete, position);
            }
            catch (TaskCanceledException e)
            {
                // TaskCanceledException derives from OperationCanceledException, so both handlers
                // report Cancel; cancellation comes from StopAll or the parent token and is only
                // traced.
                _logger.Trace(e);
                Raise(RealTimeSlideShowPlayerState.SlideStartEnd, AnimationPlayResult.Cancel, position);
            }
            catch (OperationCanceledException e)
            {
                _logger.Trace(e);
                Raise(RealTimeSlideShowPlayerState.SlideStartEnd, AnimationPlayResult.Cancel, position);
            }
            catch (Exception e)
            {
                // Any other failure is logged as an error and reported as Error instead of
                // propagating out of the async void method.
                _logger.Error(e);
                Raise(RealTimeSlideShowPlayerState.SlideStartEnd, AnimationPlayResult.Error, position);
            }
            finally
            {
                // The finally block runs after the event on every outcome, so the play leaves the
                // list and stops forwarding captions even after an error.
                play.ShowCaption -= OnShowCaption;
                AnimationPlay.Remove(play);
            }
        }

        /// <summary>
        /// Plays only blocks whose option is WithPrevious; a null or non-synchronized block still
        /// gets a WithAnimationEnd event with Complete, so the listener always hears back.
        /// </summary>
        public async void PlayWithAnimation(WithAnimationPlaySource block, SlideShowPosition position)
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

            // Example: a block with any option other than WithPrevious belongs to
            // PlayAfterAnimation, so here it ends at once with Complete.
            if (block.BlockEmbedInfo.Option != EffectOption.WithPrevious)
            {
                Raise(RealTimeSlideShowPlayerState.WithAnimationEnd, AnimationPlayResult.Complete, position);
                return;
            }

            var play = new NarrationPlay(_voiceService, _playingSettingsProvider, _captionSettings, _playerSetting, _parentToken);

            try
            {
                play.ShowCaption += OnShowCaption;

                AnimationPlay.Add(play);

                await play.Run(block.GetReadingInfos(), block.GetPreviousReadingInfos(), _language, SideShowPause);

                Raise(RealTimeSlideShowPlayerState.WithAnimationEnd, AnimationPlayResult.Complete, position);
            }
            catch (TaskCanceledException e)
            {
                _logger.Trace(e);
                Raise(RealTimeSlideShowPlayerState.WithAnimationEnd, AnimationPlayResult.Cancel, position);
            }
            catch (OperationCanceledException e)
            {
                _logger.Trace(e);
                Raise(RealTimeSlideShowPlayerState.WithAnimationEnd, AnimationPlayResult.Cancel, position);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                Raise(RealTimeSlideShowPlayerState.WithAnimationEnd, AnimationPlayResult.Error, position);
            }
            finally
            {
                play.ShowCaption -= OnShowCaption;
                AnimationPlay.Remove(play);
            }
        }

        /// <summary>
        /// Mirror of PlayWithAnimation: plays only blocks whose option is not WithPrevious and
        /// reports through AfterAnimationEnd.
        /// </summary>
        public async void PlayAfterAnimation(AfterAnimationPlaySource playSource, SlideShowPosition position)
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

            // WithPrevious blocks are played by PlayWithAnimation, so between the two methods each
            // block is played by exactly one of them.
            if (playSource.BlockEmbedInfo.Option == EffectOption.WithPrevious)
            {
                Raise(RealTimeSlideShowPlayerState.AfterAnimationEnd, AnimationPlayResult.Complete, position);
                return;
            }

            var play = new NarrationPlay(_voiceService, _playingSettingsProvider, _captionSettings, _playerSetting, _parentToken);

            try
            {
                play.ShowCaption += OnShowCaption;

                AnimationPlay.Add(play);

                await play.Run(playSource.GetReadingInfos(), playSource.GetPreviousReadingInfos(), _language, SideShowPause);

                Raise(RealTimeSlideShowPlayerState.AfterAnimationEnd, AnimationPlayResult.Complete, position);
            }
            catch (TaskCanceledException e)
            {
                _logger.Trace(e);
                Raise(RealTimeSlideShowPlayerState.AfterAnimationEnd, AnimationPlayResult.Cancel, position);
            }
            catch (OperationCanceledException e)
            {
                _logger.Trace(e);
                Raise(RealTimeSlideShowPlayerState.AfterAnimationEnd, AnimationPlayResult.Cancel, position);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                Raise(RealTimeSlideShowPlayerState.AfterAnimationEnd, AnimationPlayResult.Error, position);
            }
            finally
            {
                play.ShowCaption -= OnShowCaption;
                AnimationPlay.Remove(play);
            }
        }

        /// <summary>
        /// Same flow as the other Play methods, reported with state EndSlideEnd.
        /// </summary>
        public async void PlayOnSlideEnd(SlideEndPlaySource slideEndPlaySource, SlideShowPosition position)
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

            var play = new NarrationPlay(_voiceService, _playingSettingsProvider, _captionSettings, _playerSetting, _parentToken);

            try
            {
                play.ShowCaption += OnShowCaption;

                AnimationPlay.Add(play);

                await play.Run(slideEndPlaySource.GetReadingInfos(), slideEndPlaySource.GetPreviousReadingInfos(), _language, SideShowPause);

                Raise(RealTimeSlideShowPlayerState.EndSlideEnd, AnimationPlayResult.Complete, position);
            }
            catch (TaskCanceledException e)
            {
                _logger.Trace(e);
                Raise(RealTimeSlideShowPlayerState.EndSlideEnd, AnimationPlayResult.Cancel, position);
            }
            catch (OperationCanceledException e)
            {
                _logger.Trace(e);
                Raise(RealTimeSlideShowPlayerState.EndSlideEnd, AnimationPlayResult.Cancel, position);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                Raise(RealTimeSlideShowPlayerState.EndSlideEnd, AnimationPlayResult.Error, position);
            }
            finally
            {
                play.ShowCaption -= OnShowCaption;
                AnimationPlay.Remove(play);
            }
        }

        /// <summary>
        /// Tracked in BookmarkPlay and reported through PlayBookMarkFinished rather than
        /// PlayFinished.
        /// </summary>
        public async void PlayBookMark(BookmarkPlaySource bookmark, SlideShowPosition position)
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

            var play = new NarrationPlay(_voiceService, _playingSettingsProvider, _captionSettings, _playerSetting, _parentToken);

            try
            {
                play.ShowCaption += OnShowCaption;

                BookmarkPlay.Add(play);

                await play.Run(bookmark.GetReadingInfos(), bookmark.GetPreviousReadingInfos(), _language, SideShowPause);

                RaiseBookMark(AnimationPlayResult.Complete, position);
            }
            catch (TaskCanceledException e)
            {
                _logger.Trace(e);
                RaiseBookMark(AnimationPlayResult.Cancel, position);
            }
            catch (OperationCanceledException e)
            {
                _logger.Trace(e);
                RaiseBookMark(AnimationPlayResult.Cancel, position);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                RaiseBookMark(AnimationPlayResult.Error, position);
            }
            finally
            {
                play.ShowCaption -= OnShowCaption;
                BookmarkPlay.Remove(play);
            }
        }

        /// <summary>
        /// The flag is set first so runs that start afterwards receive it; plays whose
        /// SlideShowPlayer is still null are skipped by the null check.
        /// </summary>
        public void Pause()
        {
            SideShowPause = true;

            foreach (var play in AnimationPlay.Concat(BookmarkPlay).Select(x => x.SlideShowPlayer))
            {
                play?.Pause();
            }
        }

        public void Resume()
        {
            SideShowPause = false;

            // Iterates over a copy of the tracked plays and clears the flag before resuming them.
            foreach (var play in AnimationPlay.Concat(BookmarkPlay).Select(x => x.SlideShowPlayer).ToArray())
            {
                play?.Resume();
            }
        }

        /// <summary>
        /// Cancels each play's own TokenSource and stops its player, working on a copy so plays
        /// that remove themselves from the lists as they end do not disturb the loop.
        /// </summary>
        public void StopAll()
        {
            _logger.Trace("Cancel playback...");

            foreach (var play in AnimationPlay.Concat(BookmarkPlay).ToArray())
            {
                play.TokenSource.Cancel();
                play.SlideShowPlayer?.Stop();
            }

            // Cleared after stopping so that later runs do not start in the paused state.
            SideShowPause = false;
        }

        /// <summary>
        /// Blocks the calling thread until every tracked play's Task has ended, skipping null
        /// tasks; with nothing tracked it returns at once.
        /// </summary>
        public void Wait()
        {
            try
            {
                _logger.Trace("Wait playback...");

                Task.WaitAll(
                    AnimationPlay.Concat(BookmarkPlay)
                        .Select(x => x.Task)
                        .Where(t => t != null)
                        .ToArray()
                );
            }
            catch (Exception e)
            {
                // Task.WaitAll throws AggregateException when any task faulted or was cancelled;
                // here that is only logged at debug level and swallowed.
                _logger.Debug(e);
            }
        }

        /// <summary>
        /// Stops and cancels all plays before disposing d, but does not wait for them to finish.
        /// </summary>
        public void Dispose()
        {
            StopAll();
            d.Dispose();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised once per call to the four non-bookmark Play methods, unless the parent token was
        /// already cancelled on entry.
        /// </summary>
        public event EventHandler<RealTimeSlideShowPlayerEventArgs> PlayFinished;
        public event EventHandler<RealTimeSlideShowPlayerEventArgs> PlayBookMarkFinished;
        /// <summary>
        /// The sender passed on is the NarrationPlay that produced the caption, not this player.
        /// </summary>
        public event EventHandler<string> ShowCaption;

        protected virtual void OnPropertyChanged(
            [CallerMemberName] string propertyName = null)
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
        /// Used by the four non-bookmark Play methods; the state argument tells the listener which
        /// trigger finished.
        /// </summary>
        private void Raise(RealTimeSlideShowPlayerState state, AnimationPlayResult result, SlideShowPosition position)
        {
            var e = new RealTimeSlideShowPlayerEventArgs(state, result, position);
            OnPlayFinished(e);
        }

        /// <summary>
        /// Always sends state WithAnimationEnd, so listeners tell bookmark results apart by which
        /// event fired, not by State.
        /// </summary>
        private void RaiseBookMark(AnimationPlayResult result, SlideShowPosition position)
        {
            var e = new RealTimeSlideShowPlayerEventArgs(RealTimeSlideShowPlayerState.WithAnimationEnd, result, position);
            OnPlayBookMarkFinished(e);
        }
    }

    /// <summary>
    /// Immutable carrier of the state, result and position for both finish events.
    /// </summary>
    public class RealTimeSlideShowPlayerEventArgs : EventArgs
    {
        public RealTimeSlideShowPlayerEventArgs(RealTimeSlideShowPlayerState state, AnimationPlayResult result, SlideShowPosition position)
        {
            State = state;
            Position = position;
            Result = result;
        }

        public RealTimeSlideShowPlayerState State { get; }

        public AnimationPlayResult Result { get; }

        public SlideShowPosition Position { get; }

        /// <summary>
        /// Formats all three values, for example "State: SlideStartEnd, Result: Complete, Position:
        /// " followed by the position's own text.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(State)}: {State}, {nameof(Result)}: {Result}, {nameof(Position)}: {Position}";
        }
    }
}
