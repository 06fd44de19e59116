/*
 * Runs one narrated slide show in real time. It starts a SlideShowPlayer, reacts to its Progress,
 * BookMark and End events, and plays synthesized narration and background music at slide start,
 * with and after animations, at slide end and at bookmarks. Each Progress event becomes a
 * SlideShowProgressTask kept in CurrentShowProgressTask; most states wait for the previous task to
 * finish, while End, and NextSlide after anything but Begin, cancel it instead. Each player
 * created for narration is registered in SoundPlayerBag so pause, resume and stop can reach it.
 * Caption-button handlers change CurrentUser and drive the player, and Run returns the Result that
 * SlideShowOnEnd sets.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using NAudio.Wave;
using NLog;
using Reactive.Bindings;
using Cydevex.RealNarrators.Audio.Player;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.PptApp.Playback;
using Cydevex.RealNarrators.Presenting.Extensions;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.Voices;
using Unity;

namespace Cydevex.RealNarrators.Presenting.RealTime.Test
{
	/// <summary>
	/// Holds the state of a single show run: one progress task at a time, one animation-timed
	/// narration at a time, any number of bookmark narrations, and the current background-music
	/// task.
	/// </summary>
	internal class RealTimeFileSlideShowContext2 : ISlideShowContext, IDisposable
	{
		private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

		private readonly KnownLanguage _slideShowLanguage;

		private readonly VoiceService _voiceService;

		private readonly PlayingSettingsProvider _playingSettingsProvider;

		private readonly ICaptionSettings _captionSettings;

		/// <summary>
		/// Supplies the play source for each position and timing (slide start, with animation,
		/// after animation, slide end, bookmarks) plus the slide's music; a null source is allowed
		/// and plays nothing.
		/// </summary>
		private readonly RtSlideShowNarrationIterator _narrationIterator;
		private readonly SlideShowPlayer _slideShow;

		/// <summary>
		/// When true, TryAutoNextAnimation and TryAutoNextSlide never advance the show, so the user
		/// must move on.
		/// </summary>
		private readonly bool _isManual;
		private readonly IPlayerSetting _playerSetting;

		private readonly BgmPlaybackService _bgmPlaybackService;
		private readonly CompositeDisposable d = new CompositeDisposable();


		/// <summary>
		/// Checked before each reading in PlayNarration and linked into the player source's token;
		/// when it is cancelled, narration ends quietly without throwing.
		/// </summary>
		private readonly CancellationToken _parentToken;

		[InjectionConstructor]
		public RealTimeFileSlideShowContext2(
			KnownLanguage slideShowLanguage
			, VoiceService voiceService
			, PlayingSettingsProvider playingSettingsProvider
			, ICaptionSettings captionSettings
			, RtSlideShowNarrationIterator slideShowNarrationIterator
			, SlideShowPlayer slideShow
			, bool isManual
			, IPlayerSetting playerSetting
			, BgmPlaybackService bgmPlaybackService
			, CancellationToken parentToken
		)
		{
			//SlideShow Property
			_slideShowLanguage = slideShowLanguage;
			_voiceService = voiceService;
			_playingSettingsProvider = playingSettingsProvider;
			_captionSettings = captionSettings;
			_narrationIterator = slideShowNarrationIterator;
			_slideShow = slideShow;
			_isManual = isManual;
			_playerSetting = playerSetting;
			_bgmPlaybackService = bgmPlaybackService;
			_parentToken = parentToken;

			//Event
			_slideShow.BookMark += SlideShowOnBookMark;
			_slideShow.End += SlideShowOnEnd;
			_slideShow.Progress += SlideShowOnProgress;

			//Internal State
			CurrentShowProgressTask = new LockHolder<SlideShowProgressTask>();
			AnimationNarrationTask = new LockHolder<AnimationNarrationTask>();
			BookmarkNarrationTask = new LockBag<BookmarkNarrationTask>();

			SoundPlayerBag = new LockBag<IWavePlayer>();

			//ShowResult
			Result = new ReactivePropertySlim<SlideShowResult>(SlideShowResult.Failure, ReactivePropertyMode.None);

			//UserRequestState
			CurrentUser = new ReactivePropertySlim<UserSlideShowState>(UserSlideShowState.Play,
				ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);
		}

		private ReactivePropertySlim<SlideShowResult> Result { get; }
		private ReactivePropertySlim<UserSlideShowState> CurrentUser { get; }

		private LockHolder<SlideShowProgressTask> CurrentShowProgressTask { get; }
		private LockHolder<AnimationNarrationTask> AnimationNarrationTask { get; }
		private LockBag<BookmarkNarrationTask> BookmarkNarrationTask { get; }
		private LockBag<IWavePlayer> SoundPlayerBag { get; }
		/// <summary>
		/// The task returned by the music service's Play; it is awaited after Stop before new music
		/// starts and at the end of the show, and null when no music is playing.
		/// </summary>
		private Task BgmPlaybackTask { get; set; }

		/// <summary>
		/// Starting the player leads to Progress events; the returned value is the one
		/// SlideShowOnEnd stores in Result.
		/// </summary>
		public async Task<SlideShowResult> Run(PptPresentation presentation, bool isLoop)
		{
			_slideShow.Start(presentation, isLoop);
			_slideShow.ActivateWindow();

			return await Result;
		}

		public void Dispose()
		{
			d?.Dispose();
		}

		public event EventHandler CloseCaption;
		public event EventHandler<string> SetCaption;
		public event EventHandler<IntPtr> ShowCaption;

		/// <summary>
		/// Sets Stop first so TryAutoNextAnimation and TryAutoNextSlide see it and cannot advance
		/// the show while the current progress task and its narration are being cancelled.
		/// </summary>
		public async void CaptionOnStop()
		{
			_logger.Trace("");
			CurrentUser.Value = UserSlideShowState.Stop;
			await StopCurrentShowProgressTask();
			_slideShow.ActivateWindow();

			_slideShow.Stop();
		}

		/// <summary>
		/// From Stop the show plays again from Play; from Play or Prev narration and player are
		/// paused and at once resumed; from Pause they are resumed; any other state falls back to
		/// Play.
		/// </summary>
		public async void CaptionOnPlay()
		{
			_logger.Trace("");
			switch (CurrentUser.Value)
			{
				case UserSlideShowState.Stop:
				{
					_logger.Debug($"User State {CurrentUser.Value} -> Play");
					CurrentUser.Value = UserSlideShowState.Play;
					_slideShow.ActivateWindow();

					_slideShow.Play();
					break;
				}
				case UserSlideShowState.Play:
				{
					_logger.Debug($"User State {CurrentUser.Value} -> Pause + Resume");
					await PauseAllNarrationTask();
					_slideShow.Pause();
					// Play is set before resuming so narration started from now on is created
					// unpaused and OnEffectEndTask and OnNextSlideTask no longer skip.
					CurrentUser.Value = UserSlideShowState.Play;
					await ResumeAllNarrationTask();
					_slideShow.ActivateWindow();
					_slideShow.Resume();
					break;
				}
				case UserSlideShowState.Pause:
				{
					_logger.Debug($"User State {CurrentUser.Value} -> Resume");
					CurrentUser.Value = UserSlideShowState.Play;
					await ResumeAllNarrationTask();
					_slideShow.ActivateWindow();
					_slideShow.Resume();

					break;
				}
				case UserSlideShowState.Prev:
				{
					_logger.Debug($"User State {CurrentUser.Value} -> Pause + Resume");
					await PauseAllNarrationTask();
					_slideShow.Pause();
					CurrentUser.Value = UserSlideShowState.Play;
					await ResumeAllNarrationTask();
					_slideShow.ActivateWindow();
					_slideShow.Resume();
					break;
				}
				default:
				{
					_logger.Debug("User State Invalid -> Play");
					CurrentUser.Value = UserSlideShowState.Play;
					_slideShow.ActivateWindow();
					_slideShow.Play();
					break;
				}
			}
		}

		/// <summary>
		/// Ignored once stopped. Pause is set before the players are paused, so narration created
		/// during the pause starts with initialPause true and new slide or effect narration is
		/// skipped.
		/// </summary>
		public async void CaptionOnPause()
		{
			_logger.Trace("");

			if (CurrentUser.Value == UserSlideShowState.Stop)
			{
				return;
			}

			CurrentUser.Value = UserSlideShowState.Pause;
			await PauseAllNarrationTask();
			_slideShow.ActivateWindow();
			_slideShow.Pause();
		}

		/// <summary>
		/// The old progress task and all narration are cancelled before the player moves back, so
		/// the previous position's audio does not overlap the new one.
		/// </summary>
		public async void CaptionOnPrev()
		{
			_logger.Trace("");
			await StopCurrentShowProgressTask();

			_slideShow.ActivateWindow();

			_slideShow.Previous();
		}

		public async void CaptionOnNext()
		{
			_logger.Trace("");
			await StopCurrentShowProgressTask();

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
		/// An async void event handler, so every step is inside try/catch and failures are only
		/// logged. Begin, EffectEnd, Next, Previous and NextBuild first await the current progress
		/// task, which keeps narration steps in event order.
		/// </summary>
		private async void SlideShowOnProgress(object sender, SlideShowEventArgs e)
		{
			try
			{
				if (e == null)
				{
					_logger.Debug("e == null.");
					return;
				}

				switch (e.State)
				{
					case SlideShowState.Begin:
					{
						await WaitCurrentShowProgressTask();
						CurrentShowProgressTask.Set(OnBegin(e));
						break;
					}

					case SlideShowState.EffectEnd:
					{
						await WaitCurrentShowProgressTask();
						CurrentShowProgressTask.Set(OnEffectEnd(e));
						break;
					}

					case SlideShowState.Next:
					{
						await WaitCurrentShowProgressTask();
						CurrentShowProgressTask.Set(OnNext(e));
						break;
					}

					case SlideShowState.Previous:
					{
						await WaitCurrentShowProgressTask();
						CurrentShowProgressTask.Set(OnPrevious(e));
						break;
					}

					case SlideShowState.NextBuild:
					{
						await WaitCurrentShowProgressTask();
						CurrentShowProgressTask.Set(OnNextBuild(e));
						break;
					}

					case SlideShowState.NextSlide:
					{
						// After Begin the handler waits (Begin only raises ShowCaption); after any
						// other state the running task is cancelled and its narration stopped, so
						// the old slide's audio is cut when a new slide arrives.
						if (CurrentShowProgressTask.Value?.State == SlideShowState.Begin)
						{
							await WaitCurrentShowProgressTask();
						}
						else
						{
							await StopCurrentShowProgressTask();
						}

						CurrentShowProgressTask.Set(OnNextSlide(e));
						break;
					}

					// End always cancels whatever is running rather than waiting for it.
					case SlideShowState.End:
					{
						await StopCurrentShowProgressTask();
						CurrentShowProgressTask.Set(OnEnd(e));
						break;
					}
					default:
					{
						_logger.Debug(e);
						break;
					}
				}
			}
			catch (Exception exception)
			{
				_logger.Error(exception);
			}
		}

		/// <summary>
		/// OnBeginTask runs inline here rather than through Task.Run, so ShowCaption is raised with
		/// the show window handle on the event's own thread.
		/// </summary>
		private SlideShowProgressTask OnBegin(SlideShowEventArgs e)
		{
			var cts = new CancellationTokenSource();

			return new SlideShowProgressTask(SlideShowState.Begin, OnBeginTask(e, cts.Token), cts);
		}

		private Task OnBeginTask(SlideShowEventArgs e, CancellationToken token)
		{
			_logger.Trace($"{e}");
			token.ThrowIfCancellationRequested();

			OnShowCaption(e.Hwnd);

			return Task.CompletedTask;
		}

		/// <summary>
		/// Task.Run receives the token, so a cancel that comes before the work starts leaves the
		/// task Canceled without running it.
		/// </summary>
		private SlideShowProgressTask OnEffectEnd(SlideShowEventArgs e)
		{
			var cts = new CancellationTokenSource();

			return new SlideShowProgressTask(SlideShowState.EffectEnd,
				Task.Run(() => OnEffectEndTask(e, cts.Token), cts.Token), cts);
		}

		/// <summary>
		/// Waits for slide-start and with-animation narration, skips the rest while pausing, plays
		/// after-animation then slide-end narration, waits for all bookmark narration and finally
		/// tries to advance. A token check between steps lets StopCurrentShowProgressTask halt the
		/// chain before the next narration starts.
		/// </summary>
		private async Task OnEffectEndTask(SlideShowEventArgs e, CancellationToken token)
		{
			_logger.Trace($"{e}");
			token.ThrowIfCancellationRequested();

			if (AnimationNarrationTask.Value?.State == NarrationTiming.SlideStart)
			{
				await WaitAnimationNarrationTask();
			}

			token.ThrowIfCancellationRequested();

			if (AnimationNarrationTask.Value?.State == NarrationTiming.WithAnimation)
			{
				await WaitAnimationNarrationTask();
			}

			token.ThrowIfCancellationRequested();

			if (CurrentUser.Value.IsPausing())
			{
				_logger.Debug("Skip");
				return;
			}

			token.ThrowIfCancellationRequested();

			var afterAnimationPlaySource = _narrationIterator.GetAfterAnimation(e.Position);
			// A source whose embed option is WithPrevious is not played here; a null source or
			// null BlockEmbedInfo passes this test and gives a completed task.
			if (afterAnimationPlaySource?.BlockEmbedInfo?.Option != EffectOption.WithPrevious)
			{
				AnimationNarrationTask.Set(PlayNarration(
					afterAnimationPlaySource
					, NarrationTiming.AfterAnimation
					, CurrentUser.Value.IsPausing()
				));
			}

			token.ThrowIfCancellationRequested();

			if (AnimationNarrationTask.Value?.State == NarrationTiming.AfterAnimation)
			{
				await WaitAnimationNarrationTask();
			}

			token.ThrowIfCancellationRequested();

			// Started on every effect end; a null source from GetSlideEnd results in a completed
			// task, so the wait below returns at once.
			var slideEndPlaySource = _narrationIterator.GetSlideEnd(e.Position);
			AnimationNarrationTask.Set(PlayNarration(
				slideEndPlaySource
				, NarrationTiming.SlideEnd
				, CurrentUser.Value.IsPausing()
			));

			token.ThrowIfCancellationRequested();

			if (AnimationNarrationTask.Value?.State == NarrationTiming.SlideEnd)
			{
				await WaitAnimationNarrationTask();
			}

			token.ThrowIfCancellationRequested();

			// Bookmark narrations started by SlideShowOnBookMark must finish before the show may
			// advance.
			await WaitAllBookmarkNarrationTask();

			token.ThrowIfCancellationRequested();

			TryAutoNext(e.Position);
		}

		private SlideShowProgressTask OnNext(SlideShowEventArgs e)
		{
			var cts = new CancellationTokenSource();

			return new SlideShowProgressTask(SlideShowState.Next,
				Task.Run(() => OnNextTask(e, cts.Token), cts.Token), cts);
		}

		/// <summary>
		/// Starts with-animation narration only for WithPrevious sources and does not wait for it;
		/// OnEffectEndTask waits for it through the WithAnimation state check.
		/// </summary>
		private async Task OnNextTask(SlideShowEventArgs e, CancellationToken token)
		{
			_logger.Trace($"{e}");
			token.ThrowIfCancellationRequested();

			if (AnimationNarrationTask.Value?.State == NarrationTiming.SlideStart)
			{
				await WaitAnimationNarrationTask();
			}

			token.ThrowIfCancellationRequested();

			var withAnimationPlaySource = _narrationIterator.GetWithAnimation(e.Position);
			if (withAnimationPlaySource != null && withAnimationPlaySource.BlockEmbedInfo?.Option == EffectOption.WithPrevious)
			{
				AnimationNarrationTask.Set(PlayNarration(
						withAnimationPlaySource
						, NarrationTiming.WithAnimation
						, CurrentUser.Value.IsPausing()
					)
				);
			}
		}

		private SlideShowProgressTask OnPrevious(SlideShowEventArgs e)
		{
			var cts = new CancellationTokenSource();

			return new SlideShowProgressTask(SlideShowState.Previous,
				Task.Run(() => OnPreviousTask(e, cts.Token), cts.Token), cts);
		}

		/// <summary>
		/// Going back stops all narration of the position being left.
		/// </summary>
		private async Task OnPreviousTask(SlideShowEventArgs e, CancellationToken token)
		{
			_logger.Trace($"{e}");
			token.ThrowIfCancellationRequested();
			await StopAllNarrationTask();
		}

		private SlideShowProgressTask OnNextBuild(SlideShowEventArgs e)
		{
			var cts = new CancellationTokenSource();

			return new SlideShowProgressTask(SlideShowState.NextBuild,
				Task.Run(() => OnNextBuildTask(e, cts.Token), cts.Token), cts);
		}

		/// <summary>
		/// No narration is tied to this state; only the cancellation check runs.
		/// </summary>
		private Task OnNextBuildTask(SlideShowEventArgs e, CancellationToken token)
		{
			_logger.Trace($"{e}");
			token.ThrowIfCancellationRequested();

			return Task.CompletedTask;
		}

		private SlideShowProgressTask OnNextSlide(SlideShowEventArgs e)
		{
			var cts = new CancellationTokenSource();

			return new SlideShowProgressTask(SlideShowState.NextSlide,
				Task.Run(() => OnNextSlideTask(e, cts.Token), cts.Token), cts);
		}

		/// <summary>
		/// Stops the previous slide's narration, swaps music if this slide has any, attaches the
		/// media tracker for bookmarks, then starts slide-start narration without waiting;
		/// OnNextTask and OnEffectEndTask wait for it later.
		/// </summary>
		private async Task OnNextSlideTask(SlideShowEventArgs e, CancellationToken token)
		{
			_logger.Trace($"{e}");
			token.ThrowIfCancellationRequested();
			await StopAllNarrationTask();
			
			token.ThrowIfCancellationRequested();

			var slide = _narrationIterator.GetSlide(e.Position);
			if (slide != null)
			{
				await SwapBgm(slide.Bgm);
			}
			token.ThrowIfCancellationRequested();

			var bookmarkInfos = _narrationIterator.GetBookMarks(e.Position);
			// Bookmark positions are grouped by shape id; a null list from GetBookMarks is passed
			// on as null.
			_slideShow.AttachMediaTracker(e.Position, bookmarkInfos?.GroupBy(x => x.ShapeId, y => y.Position));

			token.ThrowIfCancellationRequested();

			if (CurrentUser.Value.IsPausing())
			{
				_logger.Debug("Skip");
				return;
			}

			token.ThrowIfCancellationRequested();

			var slideStartPlaySource = _narrationIterator.GetSlideStart(e.Position);
			AnimationNarrationTask.Set(PlayNarration(
					slideStartPlaySource
					, NarrationTiming.SlideStart
					, CurrentUser.Value.IsPausing()
				)
			);
		}

		private SlideShowProgressTask OnEnd(SlideShowEventArgs e)
		{
			var cts = new CancellationTokenSource();

			return new SlideShowProgressTask(SlideShowState.End,
				Task.Run(() => OnEndTask(e, cts.Token), cts.Token), cts);
		}

		private Task OnEndTask(SlideShowEventArgs e, CancellationToken token)
		{
			_logger.Trace($"{e}");
			token.ThrowIfCancellationRequested();
			return Task.CompletedTask;
		}

		/// <summary>
		/// Narration for a bookmark is looked up by position, shape id and timing and started at
		/// once without being awaited; OnEffectEndTask waits for these and StopAllNarrationTask
		/// cancels them.
		/// </summary>
		private void SlideShowOnBookMark(object sender, SlideShowBookMarkEventArgs e)
		{
			_logger.Debug(e);

			var bookmarkNarration = _narrationIterator.GetBookMark(e.Position, e.MediaInfo.ShapeInfo.Id, e.Timing);

			BookmarkNarrationTask.Add(PlayBookmarkNarration(
				bookmarkNarration
				, e.Position
				, CurrentUser.Value.IsPausing())
			);
		}

		/// <summary>
		/// Stops narration and music and waits for the music task before closing the caption;
		/// Result is set last, so Run's caller resumes only after audio has stopped.
		/// </summary>
		private async void SlideShowOnEnd(object sender, SlideShowResult e)
		{
			_logger.Trace("");

			await StopAllNarrationTask();
			await _bgmPlaybackService.Stop();

			if (BgmPlaybackTask != null)
			{
				await BgmPlaybackTask;
				BgmPlaybackTask = null;
			}

			OnCloseCaption();

			Result.Value = e;
		}

		/// <summary>
		/// Pauses a snapshot of the registered players; the narration tasks stay pending and
		/// continue when resumed.
		/// </summary>
		private Task PauseAllNarrationTask()
		{
			var bagToArray = SoundPlayerBag.ToArray();
			foreach (var wavePlayer in bagToArray)
			{
				wavePlayer.Pause();
			}

			return Task.CompletedTask;
		}

		private Task ResumeAllNarrationTask()
		{
			var bagToArray = SoundPlayerBag.ToArray();
			foreach (var wavePlayer in bagToArray)
			{
				wavePlayer.Resume();
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// Cancellation and failures are logged at Trace and swallowed, so the caller's own token
		/// checks decide whether its sequence continues.
		/// </summary>
		private async Task WaitAnimationNarrationTask()
		{
			try
			{
				var task = AnimationNarrationTask.Value?.Task;
				if (task == null)
				{
					return;
				}

				await task;
			}
			catch (Exception e)
			{
				_logger.Trace(e);
			}
		}

		/// <summary>
		/// If any bookmark narration failed or was cancelled, the whole bag is cleared after
		/// logging.
		/// </summary>
		private async Task WaitAllBookmarkNarrationTask()
		{
			try
			{
				await Task.WhenAll(
					BookmarkNarrationTask.ToArray()
						.Select(x => x.Task)
						.Where(x => x != null)
				);
			}
			catch (Exception e)
			{
				BookmarkNarrationTask.Clear();
				_logger.Trace(e);
			}
		}

		/// <summary>
		/// Players are paused first so sound halts at once, token sources are cancelled so no
		/// further reading starts, then players are stopped and all narration tasks awaited with
		/// their exceptions logged and swallowed.
		/// </summary>
		private async Task StopAllNarrationTask()
		{
			var bagToArray = SoundPlayerBag.ToArray();
			foreach (var wavePlayer in bagToArray)
			{
				wavePlayer.Pause();
			}

			AnimationNarrationTask.Value?.CancellationTokenSource?.Cancel();
			foreach (var task in BookmarkNarrationTask.ToArray())
			{
				task?.CancellationTokenSource?.Cancel();
			}

			foreach (var wavePlayer in bagToArray)
			{
				wavePlayer.Stop();
			}

			try
			{
				await Task.WhenAll(
					new[] { AnimationNarrationTask.Value?.Task }.Concat(BookmarkNarrationTask.ToArray()
							.Select(x => x.Task))
						.Where(x => x != null)
						.ToArray()
				);
			}
			catch (Exception e)
			{
				_logger.Trace(e);
			}
		}

		/// <summary>
		/// Awaits the current progress task to its end; a failure is logged at Debug and the holder
		/// is released in every case.
		/// </summary>
		private async Task WaitCurrentShowProgressTask()
		{
			if (CurrentShowProgressTask.Value == null)
			{
				return;
			}

			try
			{
				await CurrentShowProgressTask.Value.Task;
			}
			catch (Exception e)
			{
				_logger.Debug(e);
			}
			finally
			{
				CurrentShowProgressTask.Release();
			}
		}

		/// <summary>
		/// Cancels the progress task first so it stops at its next check, then stops narration so
		/// awaits inside it can finish, then awaits it and releases the holder.
		/// </summary>
		private async Task StopCurrentShowProgressTask()
		{
			if (CurrentShowProgressTask.Value == null)
			{
				return;
			}

			CurrentShowProgressTask.Value.CancellationTokenSource.Cancel();
			await StopAllNarrationTask();
			try
			{
				await CurrentShowProgressTask.Value.Task;
			}
			catch (Exception e)
			{
				_logger.Debug(e);
			}
			finally
			{
				CurrentShowProgressTask.Release();
			}
		}

		/// <summary>
		/// A null BgmInfo keeps the music already playing. Otherwise the old music is stopped and
		/// its task awaited before new music starts; the new task is kept but not awaited.
		/// </summary>
		private async Task SwapBgm(BgmInfo bgmInfo)
		{
			if (bgmInfo == null)
			{
				return;
			}

			await _bgmPlaybackService.Stop();
			if (BgmPlaybackTask != null)
			{
				await BgmPlaybackTask;
				BgmPlaybackTask = null;
			}

			BgmPlaybackTask = _bgmPlaybackService.Play(bgmInfo, _playerSetting);
		}

		/// <summary>
		/// At slide end the show moves to the next slide, otherwise to the next animation.
		/// </summary>
		private void TryAutoNext(SlideShowPosition position)
		{
			if (position.IsSlideEnd)
			{
				TryAutoNextSlide();
				return;
			}

			TryAutoNextAnimation();
		}

		private void TryAutoNextAnimation()
		{
			if (CurrentUser.Value == UserSlideShowState.Stop)
			{
				return;
			}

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
		/// In automatic mode it waits until the player reports all media complete before moving to
		/// the next slide, so embedded media are not cut off.
		/// </summary>
		private async void TryAutoNextSlide()
		{
			if (CurrentUser.Value == UserSlideShowState.Stop)
			{
				return;
			}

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

		/// <summary>
		/// A null source still gets a token source and the given timing with a completed task, so
		/// callers can cancel and match State without null checks.
		/// </summary>
		private AnimationNarrationTask PlayNarration(
			INarrationPlaySource source
			, NarrationTiming state
			, bool initialPause
		)
		{
			var cts = new CancellationTokenSource();
			if (source == null)
			{
				return new AnimationNarrationTask(state, Task.CompletedTask, cts);
			}

			var task = PlayNarration(source, initialPause, cts.Token);
			return new AnimationNarrationTask(state, task, cts);
		}

		private BookmarkNarrationTask PlayBookmarkNarration(
			INarrationPlaySource source
			, SlideShowPosition slideShowPosition
			, bool initialPause
		)
		{
			var cts = new CancellationTokenSource();
			if (source == null)
			{
				return new BookmarkNarrationTask(slideShowPosition, Task.CompletedTask, cts);
			}

			var task = PlayNarration(source, initialPause, cts.Token);
			return new BookmarkNarrationTask(slideShowPosition, task, cts);
		}

		/// <summary>
		/// Rebuilds settings and caption mode by replaying the source's previous readings, then for
		/// each reading updates the caption, synthesizes the voice, plays it on a new registered
		/// player and applies that reading's settings. Example: a previous CaptionModeReadingInfo
		/// with ShowCaption false means this source's readings clear the caption instead of showing
		/// text.
		/// </summary>
		private async Task PlayNarration(
			INarrationPlaySource source
			, bool initialPause
			, CancellationToken token
		)
		{
			var settings = _playingSettingsProvider.Current(_slideShowLanguage);
			var onCaption = _captionSettings.ShowCaption;
			var previousInfos = source.GetPreviousReadingInfos();
			if (previousInfos != null)
			{
				foreach (var previousInfo in previousInfos)
				{
					settings = _playingSettingsProvider.Update(settings, previousInfo);
					if (previousInfo is CaptionModeReadingInfo captionModeReadingInfo)
					{
						onCaption = captionModeReadingInfo.ShowCaption;
					}
				}
			}

			var readingInfos = source.GetReadingInfos();
			foreach (var readingInfo in readingInfos)
			{
				// Parent cancellation ends narration without an exception, while this narration's
				// own token throws OperationCanceledException.
				if (_parentToken.IsCancellationRequested)
				{
					return;
				}

				if (token.IsCancellationRequested)
				{
					token.ThrowIfCancellationRequested();
				}

				_logger.Trace($"Showing {readingInfo.Show}");

				if (onCaption)
				{
					UpdateCaption(readingInfo.Show.Trim());
				}
				else
				{
					UpdateCaption(null);
				}

				IWavePlayer wavePlayer = null;

				try
				{
					// The linked token is cancelled by either this narration's token or the parent
					// token.
					using (var conbinedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token, _parentToken))
					{
						_logger.Trace($"Playing {readingInfo.Read}");
						var cache = await _voiceService.Synth(readingInfo, settings)
							.ConfigureAwait(false);

						using (cache.WaveStream)
						using (wavePlayer = PlayerFactory.Create(_playerSetting))
						{
							// Registering the player lets pause, resume and stop reach it while it
							// plays.
							SoundPlayerBag.Add(wavePlayer);
							var wavePlayerSource = WavePlayerSource.VoicePlayerSource(
								cache.WaveStream
								, _playerSetting.Latency()
								, conbinedTokenSource.Token
							);
							wavePlayer.Init(wavePlayerSource);

							await wavePlayer.PlayTillEnd(initialPause, token)
								.ConfigureAwait(false);
							// Only the first reading may start paused; the readings after it start
							// playing at once.
							initialPause = false;

							// A cancel during playback ends the loop here rather than moving to
							// the next reading.
							conbinedTokenSource.Token.ThrowIfCancellationRequested();
						}
					}
				}
				finally
				{
					// Runs even when synthesis or playback fails, so the reading's settings and
					// caption mode still carry forward and the player is always unregistered.
					_logger.Trace($"Applying {readingInfo.Original}");
					settings = _playingSettingsProvider.Update(settings, readingInfo);
					if (readingInfo is CaptionModeReadingInfo captionModeReadingInfo)
					{
						onCaption = captionModeReadingInfo.ShowCaption;
					}

					SoundPlayerBag.Remove(wavePlayer);
				}
			}
		}

		/// <summary>
		/// A null caption is sent as an empty string to clear it; every caption change is followed
		/// by ActivateWindow on the show window.
		/// </summary>
		private void UpdateCaption(string caption)
		{
			if (caption == null)
			{
				_logger.Trace("Clear caption.");
				OnSetCaption("");
				_slideShow.ActivateWindow();
			}
			else
			{
				_logger.Trace($"Setting caption. Value = {caption}.");
				OnSetCaption(caption);
				_slideShow.ActivateWindow();
			}
		}
	}
}
