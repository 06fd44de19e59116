/*
 * Links a running slide show to a narration player so that each slide position's audio plays in
 * stages and the show advances by itself unless manual mode is set. Progress events from the show
 * and PlayFinished events from the player are each held as the latest value in a reactive
 * property. Each handler checks the other side's latest value at the same position before starting
 * the next stage: slide start, with-animation, after-animation, slide end, then auto-next. Caption
 * text and visibility go out through events, and the caption window's buttons call the CaptionOn
 * methods. Start returns only when the show's End event fires, and Dispose detaches handlers and
 * stops all audio.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Reactive.Bindings;
using Cydevex.RealNarrators.Controllers;
using Cydevex.RealNarrators.Edit;
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.PptApp.Playback;
using Cydevex.RealNarrators.Presenting;
using Unity;

namespace Cydevex.RealNarrators.Works.SlideShow.RealTime
{
  internal class RealTimeFileSlideShowContext : ISlideShowContext, IDisposable
  {

    private readonly RtSlideShowIterator _iterator;
    private readonly SlideShowPlayer _slideShow;
    /// <summary>
    /// When true, TryAutoNextAnimation and TryAutoNextSlide only log, so the show moves only
    /// through caption buttons or its own input.
    /// </summary>
    private readonly bool _isManual;
    private readonly RealTimeSlideShowPlayer _player;
    private readonly Playback.BgmPlaybackService _bgmPlaybackService;
    private readonly CancellationTokenSource _cancellationTokenSource;
    private readonly ILogger _logger;
    /// <summary>
    /// Latest Progress args from the show, read by the player-finished handlers to see which step
    /// and state the view is in.
    /// </summary>
    private readonly ReadOnlyReactivePropertySlim<SlideShowEventArgs> CurrentView;
    /// <summary>
    /// Latest PlayFinished args from the player, read by OnEffectEnd to see which narration stage
    /// last finished.
    /// </summary>
    private readonly ReadOnlyReactivePropertySlim<RealTimeSlideShowPlayerEventArgs> CurrentPlay;
    /// <summary>
    /// Completed by SlideShowOnEnd with the show's result; Start awaits it.
    /// </summary>
    private readonly TaskCompletionSource<SlideShowResult> _taskCompletionSource = new TaskCompletionSource<SlideShowResult>();


    /// <summary>
    /// Events attached here are detached in Dispose. With RaiseLatestValueOnSubscribe, the
    /// Subscribe calls deliver the current value at once, which is null before any event, so
    /// ViewProgress and PlayProgress both begin with a null check. DistinctUntilChanged drops a
    /// repeat of an equal value.
    /// </summary>
    [InjectionConstructor]
    public RealTimeFileSlideShowContext(RtSlideShowIterator slideShowIterator, SlideShowPlayer slideShow, bool isManual, RealTimeSlideShowPlayer player, Playback.BgmPlaybackService bgmPlaybackService, CancellationTokenSource tokenSource)
    {
      this._iterator = slideShowIterator;
      this._logger = LogManager.GetCurrentClassLogger();
      this._slideShow = slideShow;
      this._isManual = isManual;
      this._player = player;
      this._bgmPlaybackService = bgmPlaybackService;
      this._cancellationTokenSource = tokenSource;
      this._slideShow.BookMark += SlideShowOnBookMark;
      this._slideShow.End += this.SlideShowOnEnd;
      this._player.ShowCaption += this.PlayerOnShowCaption;
      this.CurrentView = Observable.FromEventPattern<SlideShowEventArgs>(h => this._slideShow.Progress += h, h => this._slideShow.Progress -= h).Select(x => x.EventArgs).ToReadOnlyReactivePropertySlim(mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);
      this.CurrentPlay = Observable.FromEventPattern<RealTimeSlideShowPlayerEventArgs>(h => this._player.PlayFinished += h, h => this._player.PlayFinished -= h).Select(x => x.EventArgs).ToReadOnlyReactivePropertySlim(mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);
      this.CurrentView.Subscribe(this.ViewProgress);
      this.CurrentPlay.Subscribe(this.PlayProgress);
    }

    /// <summary>
    /// Begins the show, then waits until the End event completes the task source.
    /// ConfigureAwait(false) lets the continuation run off the captured context.
    /// </summary>
    public async Task<SlideShowResult> Start(PptPresentation presentation, bool isLoop)
    {
      this._slideShow.Start(presentation, isLoop);
      var result = await this._taskCompletionSource.Task.ConfigureAwait(false);
      return result;
    }


    /// <summary>
    /// Handlers are removed before stopping narration and BGM so that no late event starts new
    /// playback after cleanup.
    /// </summary>
    public void Dispose()
    {
      this._slideShow.BookMark -= SlideShowOnBookMark;
      this._slideShow.End -= this.SlideShowOnEnd;
      this._player.ShowCaption -= this.PlayerOnShowCaption;
      this._player.StopAll();
      this._bgmPlaybackService.Stop();
      this.CurrentView.Dispose();
      this.CurrentPlay.Dispose();
    }


    public event EventHandler CloseCaption;
    public event EventHandler<string> SetCaption;
    public event EventHandler ShowCaption;


    /// <summary>
    /// Stops narration, steps the show back one step and returns focus to the show window.
    /// </summary>
    public void CaptionOnStop()
    {
      this._logger.Trace("");
      this._player.StopAll();
      this._slideShow.Previous();
      this._slideShow.ActivateWindow();
    }

    public void CaptionOnPlay()
    {
      this._logger.Trace("");

      // When paused, player and show resume together. Otherwise the current step is replayed by
      // stepping back then forward, so the show reports that step again and its narration
      // restarts.
      if (this._player.SideShowPause)
      {
        this._player.Resume();
        this._slideShow.Resume();
      }
      else
      {
        this._slideShow.Previous();
        this._slideShow.Next();
      }

      this._slideShow.ActivateWindow();
    }

    /// <summary>
    /// Pauses narration and show together; CaptionOnPlay resumes both when the player reports
    /// SideShowPause.
    /// </summary>
    public void CaptionOnPause()
    {
      this._logger.Trace("");
      this._player.Pause();
      this._slideShow.Pause();
      this._slideShow.ActivateWindow();
    }

    public void CaptionOnPrev()
    {
      this._logger.Trace("");
      this._player.StopAll();
      this._slideShow.Previous();
      this._slideShow.ActivateWindow();
    }

    public void CaptionOnNext()
    {
      this._logger.Trace("");
      this._player.StopAll();
      this._slideShow.Next();
      this._slideShow.ActivateWindow();
    }

    public void FocusToSlideShowWindow()
    {
      this._slideShow.ActivateWindow();
    }

    protected virtual void OnCloseCaption()
    {
      this.CloseCaption?.Invoke(this, EventArgs.Empty);
    }

    protected virtual void OnSetCaption(string e)
    {
      this.SetCaption?.Invoke(this, e);
    }

    protected virtual void OnShowCaption()
    {
      this.ShowCaption?.Invoke(this, EventArgs.Empty);
    }


    /// <summary>
    /// Resolves the bookmark from position, shape id and timing through the iterator, then has the
    /// player play it at that position.
    /// </summary>
    private void SlideShowOnBookMark(object sender, SlideShowBookMarkEventArgs e)
    {
      this._logger.Debug(e);
      var bookMark = this._iterator.GetBookMark(e.Position, e.MediaInfo.ShapeInfo.Id, e.Timing);
      this._player.PlayBookMark(bookMark, e.Position);
    }


    /// <summary>
    /// Stops audio, closes the caption window and completes the task that Start is awaiting.
    /// </summary>
    private void SlideShowOnEnd(object sender, SlideShowResult e)
    {
      this._logger.Trace("");
      this._player.StopAll();
      this.OnCloseCaption();
      this._taskCompletionSource.SetResult(e);
    }


    /// <summary>
    /// A null caption from the player means clear, sent on as an empty string; both paths give
    /// focus back to the show window.
    /// </summary>
    private void PlayerOnShowCaption(object sender, string e)
    {
      if (e == null)
      {
        this._logger.Trace("Clear caption.");
        this.OnSetCaption("");
        this._slideShow.ActivateWindow();
        return;
      }

      this._logger.Trace($"Setting caption. Value = {e}.");
      this.OnSetCaption(e);
      this._slideShow.ActivateWindow();
    }



    /// <summary>
    /// Routes each show state to its handler; SlideEnd and EndSlideShow are only logged.
    /// </summary>
    private void ViewProgress(SlideShowEventArgs e)
    {
      if (null == e)
      {
        this._logger.Debug("e == null.");
        return;
      }

      switch (e.State)
      {
        case SlideShowState.Begin:
          this.OnBegin(e);
          break;

        case SlideShowState.EffectEnd:
          this._logger.Trace(e);
          this.OnEffectEnd(e);
          break;

        case SlideShowState.NextEffect:
          this._logger.Trace(e);
          this.OnNextEffect(e);
          break;

        case SlideShowState.PreviousEffect:
          this._logger.Trace(e);
          this.OnPreviousEffect(e);
          break;

        case SlideShowState.SlideEnd:
          this._logger.Trace(e);
          break;

        case SlideShowState.NextSlide:
          this._logger.Trace(e);
          this.OnNextSlide(e);
          break;

        case SlideShowState.EndSlideShow:
          this._logger.Trace(e);
          break;

        default:
          this._logger.Debug(e);
          break;
      }
    }

    private void OnBegin(SlideShowEventArgs e)
    {
      this._logger.Trace($"Slide show begin. Show caption window.\r\ne={e}.");
      this.OnShowCaption();
    }


    /// <summary>
    /// Runs when the show finishes an animation. If the player has already finished a stage at this
    /// same position, the next stage starts here. For example, WithAnimationEnd starts
    /// after-animation narration. If narration is still playing, OnWithAnimationEnd starts that
    /// stage later. So the next stage begins when the later of animation and narration ends.
    /// </summary>
    private void OnEffectEnd(SlideShowEventArgs e)
    {
      var nowPlay = this.CurrentPlay.Value;

      if (nowPlay == null)
      {
        this._logger.Trace("Current player == null.");
        return;
      }

      // A different position means the player finished for a step the show has since left, so
      // nothing starts.
      if (e.Position != nowPlay.Position)
      {
        this._logger.Debug($"Position missmatch. e = {e}.\r\nnowPlay = {nowPlay}.");
        return;
      }

      switch (nowPlay.State)
      {
        case RealTimeSlideShowPlayerState.SlideStartEnd:
          this._logger.Trace($"e = {e}.");
          break;

        case RealTimeSlideShowPlayerState.WithAnimationEnd:
          this._logger.Trace($"With animation playback ended. Play after animation.\r\ne = {e}.");
          var playSource = this._iterator.Get(e.Position);
          this._player.PlayAfterAnimation(playSource, e.Position);
          break;

        case RealTimeSlideShowPlayerState.AfterAnimationEnd:
          this._logger.Trace($"After animation playback ended. Play slide end.\r\ne = {e}.");
          var slideEndPlaySource = this._iterator.GetSlideEnd(e.Position);
          this._player.PlayOnSlideEnd(slideEndPlaySource, e.Position);
          break;

        case RealTimeSlideShowPlayerState.EndSlideEnd:
          this._logger.Trace($"All playback ended. Next.\r\ne = {e}.");
          this.TryAutoNext(e.Position);
          break;


        default:
          this._logger.Trace($"e = {e}.");
          break;
      }
    }


    /// <summary>
    /// Stops the previous slide's narration and starts this slide's BGM. It attaches a media
    /// tracker with bookmark positions grouped by shape id, which is null when the iterator returns
    /// no bookmarks. It then blocks this thread for 250 ms before starting slide-start narration.
    /// </summary>
    private void OnNextSlide(SlideShowEventArgs e)
    {
      this._logger.Trace($"Moved to next slide. Initialize.\r\ne={e}.");
      this._player.StopAll();
      var slide = this._iterator.GetSlide(e.Position);
      this._bgmPlaybackService.Play(slide.Bgm);
      var bookMarks = this._iterator.GetBookMarks(e.Position);
      this._slideShow.AttachMediaTracker(e.Position, bookMarks?.GroupBy(x => x.ShapeId, y => y.Position));
      Thread.Sleep(250);
      var slideStartPlaySource = this._iterator.GetSlideStart(e.Position);
      this._player.PlayOnSlideStart(slideStartPlaySource, e.Position);
    }


    /// <summary>
    /// At the slide start position no source is looked up and PlayWithAnimation gets null;
    /// otherwise the iterator supplies this position's source.
    /// </summary>
    private void OnNextEffect(SlideShowEventArgs e)
    {
      if (e.Position.IsSlideStart)
      {
        this._logger.Trace($"Moved to first animation.\r\ne={e}.");
        this._player.Wait();
        this._player.PlayWithAnimation(null, e.Position);
      }
      else
      {
        this._logger.Trace($"Moved to next animation. Play with animation.\r\ne={e}.");
        this._player.Wait();
        var playSource = this._iterator.Get(e.Position);
        this._player.PlayWithAnimation(playSource, e.Position);
      }
    }


    /// <summary>
    /// Going back only stops narration; no stage is replayed for the earlier step.
    /// </summary>
    private void OnPreviousEffect(SlideShowEventArgs e)
    {
      this._logger.Trace($"Moved to previous animation.\r\ne={e}.");
      this._player.StopAll();
    }


    /// <summary>
    /// Routes each finished narration stage to the handler that decides whether the show is ready
    /// for the next stage.
    /// </summary>
    private void PlayProgress(RealTimeSlideShowPlayerEventArgs e)
    {
      if (null == e)
      {
        this._logger.Debug("e == null.");
        return;
      }

      switch (e.State)
      {
        case RealTimeSlideShowPlayerState.SlideStartEnd:
          this.OnSlideStartEnd(e);
          break;

        case RealTimeSlideShowPlayerState.WithAnimationEnd:
          this.OnWithAnimationEnd(e);
          break;

        case RealTimeSlideShowPlayerState.AfterAnimationEnd:
          this.OnAfterAnimationEnd(e);
          break;

        case RealTimeSlideShowPlayerState.EndSlideEnd:
          this.OnEndSlideEnd(e);
          break;

        default:
          this._logger.Trace(e);
          break;
      }
    }

    /// <summary>
    /// Both branches call TryAutoNext with the same position; the condition only chooses the log
    /// message.
    /// </summary>
    private void OnSlideStartEnd(RealTimeSlideShowPlayerEventArgs e)
    {
      if (e.Position.ClickCount <= 0 && e.Position.IsEndOfSlideShow)
      {
        this._logger.Trace($"Last slide and no animation. Next.\r\n{e}");
        this.TryAutoNext(e.Position);
        return;
      }

      this._logger.Trace($" Next.\r\nLast Slide = {e.Position.IsLastSlide}. Animation Count={e.Position.ClickCount}.\r\n{e}");
      this.TryAutoNext(e.Position);
    }

    /// <summary>
    /// Mirrors OnEffectEnd. After-animation narration starts if the view at this position is at
    /// EffectEnd or is running an infinite effect. Otherwise OnEffectEnd starts it when the
    /// animation finishes.
    /// </summary>
    private void OnWithAnimationEnd(RealTimeSlideShowPlayerEventArgs e)
    {
      var nowView = this.CurrentView.Value;

      if (null == nowView)
      {
        this._logger.Trace("CurrentView == null.");
        return;
      }

      if (e.Position != nowView.Position)
      {
        this._logger.Trace("e.Position != nowView.Position.");
        return;
      }

      if (nowView.State == SlideShowState.EffectEnd)
      {
        this._logger.Trace("nowView.State == SlideShowState.EffectEnd. Play After Animation.");
        var playSource = this._iterator.Get(e.Position);
        this._player.PlayAfterAnimation(playSource, e.Position);
      }
      else if (this.IsInifiniteEffect(nowView))
      {
        this._logger.Trace("IsInifiniteEffect(nowView). Play After Animation.");
        var playSource = this._iterator.Get(e.Position);
        this._player.PlayAfterAnimation(playSource, e.Position);
      }
      else
      {
        this._logger.Trace("nowView.State != SlideShowState.EffectEnd. Play Slide Wait.");
      }
    }

    /// <summary>
    /// Same check as OnWithAnimationEnd, but the next stage is the slide-end narration.
    /// </summary>
    private void OnAfterAnimationEnd(RealTimeSlideShowPlayerEventArgs e)
    {
      var nowView = this.CurrentView.Value;

      if (null == nowView)
      {
        this._logger.Trace("CurrentView == null.");
        return;
      }

      if (e.Position != nowView.Position)
      {
        this._logger.Trace("e.Position != nowView.Position.");
        return;
      }

      if (nowView.State == SlideShowState.EffectEnd)
      {
        this._logger.Trace("nowView.State == SlideShowState.EffectEnd. Play Slide End.");
        var slideEndPlaySource = this._iterator.GetSlideEnd(e.Position);
        this._player.PlayOnSlideEnd(slideEndPlaySource, e.Position);
      }
      else if (this.IsInifiniteEffect(nowView))
      {
        this._logger.Trace("IsInifiniteEffect(nowView). Play Slide End.");
        var slideEndPlaySource = this._iterator.GetSlideEnd(e.Position);
        this._player.PlayOnSlideEnd(slideEndPlaySource, e.Position);
      }
      else
      {
        this._logger.Trace("nowView.State != SlideShowState.EffectEnd. Play Slide Wait.");
      }
    }


    /// <summary>
    /// Last stage: the show advances once the view at this position has finished its effect or is
    /// running an infinite one; otherwise OnEffectEnd calls TryAutoNext later.
    /// </summary>
    private void OnEndSlideEnd(RealTimeSlideShowPlayerEventArgs e)
    {
      this._logger.Trace(e);
      var nowView = this.CurrentView.Value;

      if (null == nowView)
      {
        this._logger.Trace("CurrentView == null.");
        return;
      }

      if (e.Position != nowView.Position)
      {
        this._logger.Trace("e.Position != nowView.Position.");
        return;
      }

      if (nowView.State == SlideShowState.EffectEnd)
      {
        this._logger.Trace("nowView.State == SlideShowState.EffectEnd. Next.");
        this.TryAutoNext(e.Position);
      }
      else if (this.IsInifiniteEffect(nowView))
      {
        this._logger.Trace("IsInifiniteEffect(nowView). Next.");
        this.TryAutoNext(e.Position);
      }
      else
      {
        this._logger.Trace("nowView.State != SlideShowState.EffectEnd. Wait.");
      }
    }



    /// <summary>
    /// True only when the view state is NextEffect and the current effect's timing reports
    /// IsInfinity. This lets narration stages continue without waiting for an EffectEnd from that
    /// effect.
    /// </summary>
    private bool IsInifiniteEffect(SlideShowEventArgs nowView)
    {
      this._logger.Trace("####### Effect check.");

      if (nowView.State == SlideShowState.NextEffect)
      {
        var effectInfo = nowView?.CurrentEffectInfo;
        if (effectInfo?.Timing?.IsInfinity == true)
        {
          this._logger.Trace("Current Effect is {0}.", effectInfo);
          return true;
        }
      }
      return false;
    }


    /// <summary>
    /// At a slide end position the show advances to the next slide; anywhere else it advances to
    /// the next animation.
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

    private void TryAutoNextAnimation()
    {
      if (!this._isManual)
      {
        this._logger.Trace("Moving to next animetion.");
        this._slideShow.Next();
      }
      else
      {
        this._logger.Trace("Skip moving to next animation.");
      }
    }


    /// <summary>
    /// Declared async void, so callers return at once. Next runs only after WaitAllMediaComplete
    /// finishes.
    /// </summary>
    private async void TryAutoNextSlide()
    {
      if (!this._isManual)
      {
        this._logger.Trace("Moving to next slide.");
        await this._slideShow.WaitAllMediaComplete();
        this._slideShow.Next();
      }
      else
      {
        this._logger.Trace("Skip moving to next slide.");
      }
    }
  }
}
