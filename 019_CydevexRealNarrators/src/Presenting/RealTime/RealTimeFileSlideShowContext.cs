/*
 * Runs a narrated slide show in real time by joining two event streams: progress events from the
 * slide show and finish events for narration parts from the real-time player. Each slide's
 * narration plays in stages: slide start, with-animation, after-animation and slide end. Each
 * stage after the first starts only when two things are true: its previous narration part has
 * finished and the visible effect has ended. Whichever of those events arrives second starts the
 * stage. Caption commands change a user state that allows or blocks automatic advancing, and
 * captions from the player are passed on as events. Start waits for the slide show's End event,
 * and Dispose detaches the handlers attached in the constructor.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Reactive.Bindings;
using Cydevex.RealNarrators.Audio.Player;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.PptApp.Playback;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.SlideEditing;
using Unity;

namespace Cydevex.RealNarrators.Presenting.RealTime
{
    /// <summary>
    /// Serves one slide show run, since its completion source can be completed only once.
    /// </summary>
    internal class RealTimeFileSlideShowContext : ISlideShowContext, IDisposable
    {
        /// <summary>
        /// SlideShowOnEnd completes this with the slide show's result, and Start awaits it. If End
        /// is raised a second time, SetResult throws InvalidOperationException.
        /// </summary>
        private readonly TaskCompletionSource<SlideShowResult> _taskCompletionSource =
            new TaskCompletionSource<SlideShowResult>();

        private readonly RtSlideShowNarrationIterator _narrationIterator;
        private readonly SlideShowPlayer _slideShow;
        /// <summary>
        /// When true, finished narration never moves the slide show forward, so only the user's
        /// commands move it.
        /// </summary>
        private readonly bool _isManual;
        private readonly RealTimeSlideShowPlayer _player;
        private readonly IPlayerSetting _playerSetting;
        private readonly BgmPlaybackService _bgmPlaybackService;

        private readonly CancellationToken _parentToken;
        private readonly CancellationTokenSource _myCancellationTokenSource;
        /// <summary>
        /// This token is cancelled when either the parent token or this context's own source is
        /// cancelled. Both sources are disposed in Dispose.
        /// </summary>
        private readonly CancellationTokenSource _linkedCancellationTokenSource;
        private readonly CancellationToken _linkedCancellationToken;

        private readonly ILogger _logger;

        /// <summary>
        /// The constructor attaches handlers to the slide show and the player, so Dispose must be
        /// called to detach them.
        /// </summary>
        [InjectionConstructor]
        public RealTimeFileSlideShowContext(
            RtSlideShowNarrationIterator slideShowNarrationIterator,
            SlideShowPlayer slideShow,
            bool isManual,
            RealTimeSlideShowPlayer player,
            IPlayerSetting playerSetting,
            BgmPlaybackService bgmPlaybackService,
            CancellationToken parentToken)
        {
            _narrationIterator = slideShowNarrationIterator;
            _logger = LogManager.GetCurrentClassLogger();

            _slideShow = slideShow;
            _isManual = isManual;
            _player = player;
            _playerSetting = playerSetting;
            _bgmPlaybackService = bgmPlaybackService;

            _parentToken = parentToken;
            _myCancellationTokenSource = new CancellationTokenSource();
            _linkedCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(_parentToken, _myCancellationTokenSource.Token);
            _linkedCancellationToken = _linkedCancellationTokenSource.Token;

            // Bookmark events play narration tied to media positions, End completes Start, and
            // caption text from the player is passed on.
            _slideShow.BookMark += SlideShowOnBookMark;
            _slideShow.End += SlideShowOnEnd;
            _player.ShowCaption += PlayerOnShowCaption;

            // ShowProgress
            CurrentView = Observable
                .FromEventPattern<SlideShowEventArgs>(h => _slideShow.Progress += h, h => _slideShow.Progress -= h)
                .Select(x => x.EventArgs)
                .ToReadOnlyReactivePropertySlim();

            // PlayProgress
            CurrentPlay = Observable
                .FromEventPattern<RealTimeSlideShowPlayerEventArgs>(h => _player.PlayFinished += h,
                    h => _player.PlayFinished -= h)
                .Select(x => x.EventArgs)
                .ToReadOnlyReactivePropertySlim();

            // Starts in Play, so automatic advancing is allowed until a caption command changes
            // the state.
            CurrentUser = new ReactivePropertySlim<UserSlideShowState>(UserSlideShowState.Play);

            // In its default mode a ReadOnlyReactivePropertySlim pushes its current value on
            // subscribe. That value is null before any event, which is why both handlers begin by
            // returning on null.
            CurrentView.Subscribe(ViewProgress);
            CurrentPlay.Subscribe(PlayProgress);

        }

        /// <summary>
        /// Holds the latest slide show progress event and is null until the first Progress event.
        /// The player handlers read it to check whether the visible effect at their position has
        /// ended.
        /// </summary>
        private readonly ReadOnlyReactivePropertySlim<SlideShowEventArgs> CurrentView;
        /// <summary>
        /// Holds the latest finished narration part. OnEffectEnd reads its State to choose the next
        /// stage when the effect ends after the narration.
        /// </summary>
        private readonly ReadOnlyReactivePropertySlim<RealTimeSlideShowPlayerEventArgs> CurrentPlay;
        /// <summary>
        /// Holds the user command state. TryAutoNextAnimation and TryAutoNextSlide do nothing while
        /// it is Stop, and OnNextSlide checks it with IsPausing.
        /// </summary>
        private ReactivePropertySlim<UserSlideShowState> CurrentUser { get; }

        /// <summary>
        /// Returns only after SlideShowOnEnd completes the source. Because of
        /// ConfigureAwait(false), the caller may resume on a thread pool thread.
        /// </summary>
        public async Task<SlideShowResult> Start(PptPresentation presentation, bool isLoop)
        {
            _slideShow.Start(presentation, isLoop);
            _slideShow.ActivateWindow();

            return await _taskCompletionSource.Task.ConfigureAwait(false);
        }

        public event EventHandler CloseCaption;
        public event EventHandler<string> SetCaption;
        public event EventHandler<IntPtr> ShowCaption;

        /// <summary>
        /// Detaches the three handlers and stops all audio and the BGM. Disposing the two reactive
        /// properties also removes their Progress and PlayFinished handlers.
        /// </summary>
        public void Dispose()
        {
            _slideShow.BookMark -= SlideShowOnBookMark;
            _slideShow.End -= SlideShowOnEnd;
            _player.ShowCaption -= PlayerOnShowCaption;
            _player.StopAll();
            _bgmPlaybackService.Stop();

            CurrentView.Dispose();
            CurrentPlay.Dispose();

            _linkedCancellationTokenSource.Dispose();
            _myCancellationTokenSource.Dispose();
        }

        /// <summary>
        /// Sets Stop first so that narration parts finishing afterwards cannot start automatic
        /// advancing, then stops audio and the show.
        /// </summary>
        public void CaptionOnStop()
        {
            _logger.Trace("");

            CurrentUser.Value = UserSlideShowState.Stop;
            _player.StopAll();
            _slideShow.ActivateWindow();
            _slideShow.Stop();
        }

        /// <summary>
        /// If the player reports a pause, both the player and the show are resumed whatever the
        /// user state is. Otherwise CurrentUser picks the action: Stop plays from the start, Pause
        /// resumes, and Play pauses both and then resumes them. Prev steps one click back and goes
        /// forward, and any other value plays.
        /// </summary>
        public void CaptionOnPlay()
        {
            _logger.Trace("");

            if (_player.SideShowPause)
            {
                _logger.Debug("Player Pausing -> Resume");
                CurrentUser.Value = UserSlideShowState.Play;

                _player.Resume();
                _slideShow.ActivateWindow();
                _slideShow.Resume();
            }
            else
            {
                switch (CurrentUser.Value)
                {
                    case UserSlideShowState.Stop:
                        _logger.Debug("User State Stop -> Play");
                        CurrentUser.Value = UserSlideShowState.Play;
                        _slideShow.ActivateWindow();
                        _slideShow.Play();
                        break;
                    case UserSlideShowState.Play:
                        _logger.Debug("User State Play -> Pause + Resume");
                        _player.Pause();
                        _slideShow.Pause();
                        CurrentUser.Value = UserSlideShowState.Play;

                        _player.Resume();
                        _slideShow.ActivateWindow();
                        _slideShow.Resume();
                        break;
                    case UserSlideShowState.Pause:
                        _logger.Debug("User State Pause -> Resume");
                        CurrentUser.Value = UserSlideShowState.Play;

                        _player.Resume();
                        _slideShow.ActivateWindow();
                        _slideShow.Resume();
                        break;
                    case UserSlideShowState.Prev:
                        // Takes the click index one step back from the current view position,
                        // moves there, and then calls Next so the show advances onto the following
                        // build instead of resuming.
                        var nextIndex = CurrentView.Value.Position.MoveClickIndex(-1);
                        CurrentUser.Value = UserSlideShowState.Play;

                        _player.StopAll();
                        _slideShow.ActivateWindow();
                        _slideShow.MoveTo(nextIndex);
                        _slideShow.Next();
                        break;
                    default:
                        _logger.Debug("User State Invalid -> Play");
                        CurrentUser.Value = UserSlideShowState.Play;
                        _slideShow.ActivateWindow();
                        _slideShow.Play();
                        break;
                }
            }
        }

        /// <summary>
        /// Does nothing while stopped, so a pause command cannot replace Stop.
        /// </summary>
        public void CaptionOnPause()
        {
            _logger.Trace("");

            if (CurrentUser.Value == UserSlideShowState.Stop) return;

            CurrentUser.Value = UserSlideShowState.Pause;
            _player.Pause();
            _slideShow.ActivateWindow();
            _slideShow.Pause();
        }

        /// <summary>
        /// Prev stays set until the next play command, where CaptionOnPlay handles it in its own
        /// case. Audio stops before the show moves back.
        /// </summary>
        public void CaptionOnPrev()
        {
            _logger.Trace("");

            CurrentUser.Value = UserSlideShowState.Prev;
            _player.StopAll();
            _slideShow.ActivateWindow();
            _slideShow.Previous();
        }

        /// <summary>
        /// Sets Play so that automatic advancing works again after the manual step.
        /// </summary>
        public void CaptionOnNext()
        {
            _logger.Trace("");

            CurrentUser.Value = UserSlideShowState.Play;
            _player.StopAll();
            _slideShow.ActivateWindow();
            _slideShow.Next();
        }

        public void FocusToSlideShowWindow()
        {
            _slideShow.ActivateWindow();
        }

        protected virtual void OnCloseCaption()
        {
            CloseCaption?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnSetCaption(string e)
        {
            SetCaption?.Invoke(this, e);
        }

        protected virtual void OnShowCaption(IntPtr hwnd)
        {
            ShowCaption?.Invoke(this, hwnd);
        }

        /// <summary>
        /// Looks up the narration for the reached bookmark by position, shape id and timing, then
        /// plays it at that position.
        /// </summary>
        private void SlideShowOnBookMark(object sender, SlideShowBookMarkEventArgs e)
        {
            _logger.Debug(e);

            var bookMark = _narrationIterator.GetBookMark(e.Position, e.MediaInfo.ShapeInfo.Id, e.Timing);
            _player.PlayBookMark(bookMark, e.Position);
        }

        /// <summary>
        /// Stops audio and closes the caption before completing the task, so Start returns after
        /// both have been requested.
        /// </summary>
        private void SlideShowOnEnd(object sender, SlideShowResult e)
        {
            _logger.Trace("");

            _player.StopAll();
            OnCloseCaption();

            _taskCompletionSource.SetResult(e);
        }

        /// <summary>
        /// A null caption from the player is sent on as an empty string, which clears the text. In
        /// both cases focus then returns to the slide show window.
        /// </summary>
        private void PlayerOnShowCaption(object sender, string e)
        {
            if (e == null)
            {
                _logger.Trace("Clear caption.");
                OnSetCaption("");
                _slideShow.ActivateWindow();
            }
            else
            {
                _logger.Trace($"Setting caption. Value = {e}.");
                OnSetCaption(e);
                _slideShow.ActivateWindow();
            }
        }

        private void OnProgress(SlideShowEventArgs v, RealTimeSlideShowPlayerEventArgs s, UserSlideShowState u)
        {
            
        }

        /// <summary>
        /// Sends each progress event to a handler by its state. AnimationPlay and AfterAnimation
        /// are only logged.
        /// </summary>
        private void ViewProgress(SlideShowEventArgs e)
        {
            if (e == null)
            {
                _logger.Debug("e == null.");
                return;
            }

            switch (e.State)
            {
                case SlideShowState.Begin:
                    OnBegin(e);
                    break;
                case SlideShowState.EffectEnd:
                    _logger.Trace(e);
                    OnEffectEnd(e);
                    break;
                case SlideShowState.NextBuild:
                    _logger.Trace(e);
                    OnNextEffect(e);
                    break;
                case SlideShowState.Previous:
                    _logger.Trace(e);
                    OnPreviousEffect(e);
                    break;
                case SlideShowState.AnimationPlay:
                    _logger.Trace(e);
                    break;
                case SlideShowState.NextSlide:
                    _logger.Trace(e);
                    OnNextSlide(e);
                    break;
                case SlideShowState.AfterAnimation:
                    _logger.Trace(e);
                    break;
                default:
                    _logger.Debug(e);
                    break;
            }
        }

        /// <summary>
        /// The Begin event carries the slide show window handle, which is passed on through
        /// ShowCaption.
        /// </summary>
        private void OnBegin(SlideShowEventArgs e)
        {
            _logger.Trace($"Slide show begin. Show caption window.\r\ne={e}.");
            OnShowCaption(e.Hwnd);
        }

        /// <summary>
        /// Handles the case where the effect ends after the narration part has already finished.
        /// CurrentPlay then holds the finished stage, and this method starts the next one. Example:
        /// WithAnimationEnd at position P is followed by EffectEnd at P, which plays P's
        /// after-animation narration. Events at other positions are ignored, and SlideStartEnd
        /// needs nothing here.
        /// </summary>
        private void OnEffectEnd(SlideShowEventArgs e)
        {
            var nowPlay = CurrentPlay.Value;
            if (nowPlay == null)
            {
                _logger.Trace("Current player == null.");
                return;
            }

            if (e.Position != nowPlay.Position)
            {
                _logger.Debug($"Position missmatch. e = {e}.\r\nnowPlay = {nowPlay}.");
                return;
            }

            switch (nowPlay.State)
            {
                case RealTimeSlideShowPlayerState.SlideStartEnd:
                    _logger.Trace($"e = {e}.");
                    break;
                case RealTimeSlideShowPlayerState.WithAnimationEnd:
                    _logger.Trace($"With animation playback ended. Play after animation.\r\ne = {e}.");
                    var nextSource = _narrationIterator.GetAfterAnimation(e.Position);
                    _player.PlayAfterAnimation(nextSource, e.Position);
                    break;
                case RealTimeSlideShowPlayerState.AfterAnimationEnd:
                    _logger.Trace($"After animation playback ended. Play slide end.\r\ne = {e}.");
                    var endSource = _narrationIterator.GetSlideEnd(e.Position);
                    _player.PlayOnSlideEnd(endSource, e.Position);
                    break;
                case RealTimeSlideShowPlayerState.EndSlideEnd:
                    _logger.Trace($"All playback ended. Next.\r\ne = {e}.");
                    TryAutoNext(e.Position);
                    break;
                default:
                    _logger.Trace($"e = {e}.");
                    break;
            }
        }

        /// <summary>
        /// Stops all audio first. If the user state counts as pausing, it returns before any BGM or
        /// narration starts. Otherwise it starts the slide's BGM and attaches the media tracker. It
        /// then blocks this thread for 250 ms and plays the slide-start narration.
        /// </summary>
        private void OnNextSlide(SlideShowEventArgs e)
        {
            _logger.Trace($"Moved to next slide. Initialize.\r\ne={e}.");

            _player.StopAll();

            if (CurrentUser.Value.IsPausing()) return;

            var slide = _narrationIterator.GetSlide(e.Position);
            if (slide != null)
            {
                var bgmInfo = slide.Bgm;
                _bgmPlaybackService.Play(bgmInfo, _playerSetting);

                var bookmarks = _narrationIterator.GetBookMarks(e.Position);
                // Groups each bookmark's position under its ShapeId. If the bookmark list is null,
                // null is passed on.
                var grouping = bookmarks
                    ?.GroupBy(x => x.ShapeId, y => y.Position);
                _slideShow.AttachMediaTracker(e.Position, grouping);
            }


            Thread.Sleep(250);

            var nextSource = _narrationIterator.GetSlideStart(e.Position);
            _player.PlayOnSlideStart(nextSource, e.Position);
        }

        private void OnNextEffect(SlideShowEventArgs e)
        {
            // On the build at slide start no with-animation narration is fetched, and
            // PlayWithAnimation gets a null source.
            if (e.Position.IsSlideStart)
            {
                _logger.Trace($"Moved to first animation.\r\ne={e}.");


                // スライド開始時にアニメーション開始前の読み上げがある場合は、ここで待ってからではないと正しく動かない
                _player.Wait();
                _player.PlayWithAnimation(null, e.Position);

            }
            else
            {
                _logger.Trace($"Moved to next animation. Play with animation.\r\ne={e}.");

                _player.Wait();
                var nextSource = _narrationIterator.GetWithAnimation(e.Position);
                _player.PlayWithAnimation(nextSource, e.Position);
            }
        }

        /// <summary>
        /// Moving back only stops narration. The chain starts again with the next forward progress
        /// event.
        /// </summary>
        private void OnPreviousEffect(SlideShowEventArgs e)
        {
            _logger.Trace($"Moved to previous animation.\r\ne={e}.");
            _player.StopAll();
        }

        /// <summary>
        /// A cancelled narration part is dropped, so it never moves the chain forward.
        /// </summary>
        private void PlayProgress(RealTimeSlideShowPlayerEventArgs e)
        {
            if (e == null)
            {
                _logger.Debug("e == null.");
                return;
            }

            if (e.Result == AnimationPlayResult.Cancel)
            {
                return;
            }

            switch (e.State)
            {
                case RealTimeSlideShowPlayerState.SlideStartEnd:
                    OnSlideStartEnd(e);
                    break;
                case RealTimeSlideShowPlayerState.WithAnimationEnd:
                    OnWithAnimationEnd(e);
                    break;
                case RealTimeSlideShowPlayerState.AfterAnimationEnd:
                    OnAfterAnimationEnd(e);
                    break;
                case RealTimeSlideShowPlayerState.EndSlideEnd:
                    OnEndSlideEnd(e);
                    break;
                default:
                    _logger.Trace(e);
                    break;
            }
        }

        /// <summary>
        /// Both branches call TryAutoNext, and the condition changes only the logged text.
        /// </summary>
        private void OnSlideStartEnd(RealTimeSlideShowPlayerEventArgs e)
        {
            if (e.Position.ClickCount <= 0 && e.Position.IsEndOfSlideShow)
            {
                _logger.Trace($@"Last slide and no animation. Next.
{e}");
                TryAutoNext(e.Position);
            }
            else
            {
                _logger.Trace($@" Next.
Last Slide = {e.Position.IsLastSlide}. Animation Count={e.Position.ClickCount}.
{e}");
                TryAutoNext(e.Position);
            }
        }

        /// <summary>
        /// Handles the case where narration finishes after the effect. After-animation narration
        /// starts only if the view is at the same position and its effect has ended or runs
        /// indefinitely. Otherwise nothing happens here, and OnEffectEnd starts that narration when
        /// EffectEnd arrives.
        /// </summary>
        private void OnWithAnimationEnd(RealTimeSlideShowPlayerEventArgs e)
        {
            var nowView = CurrentView.Value;
            if (nowView == null)
            {
                _logger.Trace("CurrentView == null.");
                return;
            }

            if (e.Position != nowView.Position)
            {
                _logger.Trace("e.Position != nowView.Position.");
                return;
            }

            if (nowView.State == SlideShowState.EffectEnd)
            {
                _logger.Trace("nowView.State == SlideShowState.EffectEnd. Play After Animation.");
                var nextSource = _narrationIterator.GetAfterAnimation(e.Position);
                _player.PlayAfterAnimation(nextSource, e.Position);
            }
            else if (IsInifiniteEffect(nowView))
            {
                _logger.Trace("IsInifiniteEffect(nowView). Play After Animation.");
                var nextSource = _narrationIterator.GetAfterAnimation(e.Position);
                _player.PlayAfterAnimation(nextSource, e.Position);
            }
            else
            {
                _logger.Trace("nowView.State != SlideShowState.EffectEnd. Play Slide Wait.");
            }
        }

        /// <summary>
        /// Applies the same gate one stage later: slide-end narration starts only when the view at
        /// this position has ended its effect or runs indefinitely.
        /// </summary>
        private void OnAfterAnimationEnd(RealTimeSlideShowPlayerEventArgs e)
        {
            var nowView = CurrentView.Value;
            if (nowView == null)
            {
                _logger.Trace("CurrentView == null.");
                return;
            }

            if (e.Position != nowView.Position)
            {
                _logger.Trace("e.Position != nowView.Position.");
                return;
            }

            if (nowView.State == SlideShowState.EffectEnd)
            {
                _logger.Trace("nowView.State == SlideShowState.EffectEnd. Play Slide End.");
                var nextSource = _narrationIterator.GetSlideEnd(e.Position);
                _player.PlayOnSlideEnd(nextSource, e.Position);
            }
            else if (IsInifiniteEffect(nowView))
            {
                _logger.Trace("IsInifiniteEffect(nowView). Play Slide End.");
                var nextSource = _narrationIterator.GetSlideEnd(e.Position);
                _player.PlayOnSlideEnd(nextSource, e.Position);
            }
            else
            {
                _logger.Trace("nowView.State != SlideShowState.EffectEnd. Play Slide Wait.");
            }
        }

        /// <summary>
        /// The last stage: once slide-end narration and the effect are both done at the same
        /// position, the show advances. Otherwise OnEffectEnd advances it later.
        /// </summary>
        private void OnEndSlideEnd(RealTimeSlideShowPlayerEventArgs e)
        {
            _logger.Trace(e);

            var nowView = CurrentView.Value;
            if (nowView == null)
            {
                _logger.Trace("CurrentView == null.");
                return;
            }

            if (e.Position != nowView.Position)
            {
                _logger.Trace("e.Position != nowView.Position.");
                return;
            }

            if (nowView.State == SlideShowState.EffectEnd)
            {
                _logger.Trace("nowView.State == SlideShowState.EffectEnd. Next.");
                TryAutoNext(e.Position);
            }
            else if (IsInifiniteEffect(nowView))
            {
                _logger.Trace("IsInifiniteEffect(nowView). Next.");
                TryAutoNext(e.Position);
            }
            else
            {
                _logger.Trace("nowView.State != SlideShowState.EffectEnd. Wait.");
            }
        }

        /// <summary>
        /// Returns true only when the view is at NextBuild and at least one current effect has
        /// infinite timing. In that case narration goes on without waiting for EffectEnd.
        /// </summary>
        private bool IsInifiniteEffect(SlideShowEventArgs nowView)
        {
            _logger.Trace("####### Effect check.");

            if (nowView.State == SlideShowState.NextBuild)
            {
                var effectInfos = nowView?.CurrentEffectInfo;
                if (effectInfos.IsNullOrEmpty()) return false;

                if (effectInfos.Any(x => x?.Timing?.IsInfinity == true))
                {
                    _logger.Trace("One of Current Effects is Infinity. {0}",
                        effectInfos.ToStrings(", "));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// At slide end it moves to the next slide; anywhere else it moves to the next build.
        /// </summary>
        private void TryAutoNext(SlideShowPosition position)
        {
            if (position.IsSlideEnd)
            {
                TryAutoNextSlide();
            }
            else
            {
                TryAutoNextAnimation();
            }
        }

        /// <summary>
        /// Stop or manual mode prevents the move.
        /// </summary>
        private void TryAutoNextAnimation()
        {
            if (CurrentUser.Value == UserSlideShowState.Stop)
                return; // stopped by user

            if (!_isManual)
            {
                _logger.Trace("Moving to next animetion.");
                _slideShow.Next();
            }
            else
            {
                _logger.Trace("Skip moving to next animation.");
            }
        }

        /// <summary>
        /// This async void method waits for the slide's media to complete before calling Next. The
        /// caller gets control back at the first await.
        /// </summary>
        private async void TryAutoNextSlide()
        {
            if (CurrentUser.Value == UserSlideShowState.Stop)
                return; // stopped by user

            if (!_isManual)
            {
                _logger.Trace("Moving to next slide.");
                await _slideShow.WaitAllMediaComplete();
                _slideShow.Next();
            }
            else
            {
                _logger.Trace("Skip moving to next slide.");
            }
        }
    }
}
