/*
 * Runs a presentation's slide show in PowerPoint and reports it: PowerPoint's slide show events
 * become Progress events with the position and the effects of the current click, EffectEnd follows
 * when those effects have had their time, BookMark when a tracked media passes a bookmark, and End
 * once when the show ends (Cancel when stopped or cancelled). The commands move the show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.PptApp.Extension;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NLog;

namespace Cydevex.RealNarrators.PptApp.Playback
{
    /// <summary>
    /// Subscribes to PowerPoint's application-wide slide show events and passes on only those from
    /// the show that Start opened, compared by presentation reference. Each state event becomes a
    /// Progress with the click position and that click's effects. When effects start, a cancellable
    /// delay raises a second Progress with EffectEnd after their combined time. A polling timer
    /// reads the tracked media players and raises BookMark for positions passed. End is raised at
    /// most once, from the end event or from Stop when no view remains.
    /// </summary>
    public class SlideShowPlayer : IDisposable
    {
        static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        static readonly TimeSpan PollInterval = TimeSpan.FromMilliseconds(100);

        readonly Application _application;
        readonly CancellationTokenRegistration _registration;
        /// <summary>
        /// One entry per followed media shape: its shape id, its bookmark positions in ascending
        /// order and the show position reported with them; locked because the timer callback reads
        /// it on a thread-pool thread.
        /// </summary>
        readonly List<(int ShapeId, List<TimeSpan> Positions, SlideShowPosition Position)> _trackers = new List<(int, List<TimeSpan>, SlideShowPosition)>();
        Presentation _presentation;
        SlideShowWindow _window;
        /// <summary>
        /// Replaced on each click that starts effects, so cancelling it drops only the latest
        /// pending EffectEnd.
        /// </summary>
        CancellationTokenSource _effectTimer = new CancellationTokenSource();
        Timer _mediaTimer;
        TimeSpan _mediaPosition;
        bool _stopped;
        /// <summary>
        /// 0 until End is raised; the Interlocked exchange in RaiseEnd keeps End to one call, and a
        /// nonzero value also stops WaitAllMediaComplete and any pending EffectEnd.
        /// </summary>
        int _ended;

        public SlideShowPlayer(PptApplication app, CancellationToken token)
        {
            _application = app.Application;
            _application.SlideShowBegin += OnBegin;
            _application.SlideShowNextSlide += OnNextSlide;
            _application.SlideShowNextBuild += OnNextBuild;
            _application.SlideShowOnNext += OnNext;
            _application.SlideShowOnPrevious += OnPrevious;
            _application.SlideShowEnd += OnEnd;
            // Cancelling the token stops the show as Stop does, so End then reports Cancel.
            _registration = token.Register(Stop);
        }

        public event EventHandler<SlideShowResult> End;
        public event EventHandler<SlideShowEventArgs> Progress;
        public event EventHandler<SlideShowBookMarkEventArgs> BookMark;

        public void Start(PptPresentation presentation, bool loop)
        {
            // Opening by path reuses a presentation that is already open; Mine compares event
            // windows against this reference.
            _presentation = presentation.Container.Application.Open(presentation.Path);
            _presentation.SlideShowSettings.LoopUntilStopped = loop ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            _window = _presentation.SlideShowSettings.Run();
        }

        public void ActivateWindow() => _window?.Activate();

        public void Stop()
        {
            // Set before exiting so that the End which follows reports Cancel.
            _stopped = true;
            var view = _window.GetView();
            // With no view there is nothing to exit, so End is raised here directly; RaiseEnd's
            // flag still keeps it to one.
            if (view == null)
            {
                RaiseEnd();
                return;
            }
            view.Exit();
        }

        public void Play() => SetState(PpSlideShowState.ppSlideShowRunning);

        public void Pause() => SetState(PpSlideShowState.ppSlideShowPaused);

        public void Resume() => SetState(PpSlideShowState.ppSlideShowRunning);

        public void Next() => _window.GetView()?.Next();

        public void Previous() => _window.GetView()?.Previous();

        /// <summary>
        /// The index is passed on unclamped; SlideShowPosition.MoveClickIndex gives one kept
        /// between 0 and the slide's click count.
        /// </summary>
        public void MoveTo(int clickIndex) => _window.GetView()?.GotoClick(clickIndex);

        /// <summary>
        /// Follows the media shapes of the current slide and raises BookMark as each passes one of
        /// its bookmark positions; null stops following.
        /// </summary>
        public void AttachMediaTracker(SlideShowPosition position, IEnumerable<IGrouping<int, TimeSpan>> bookmarks)
        {
            lock (_trackers)
            {
                _trackers.Clear();
                // -1 ms lies below every bookmark, so a bookmark at 0 counts as passed on the
                // first poll.
                _mediaPosition = TimeSpan.FromMilliseconds(-1);
                foreach (var group in bookmarks ?? Enumerable.Empty<IGrouping<int, TimeSpan>>())
                {
                    _trackers.Add((group.Key, group.OrderBy(x => x).ToList(), position));
                }
            }
            // The old timer goes first; with no bookmarks no new timer is made, which is how null
            // stops tracking.
            _mediaTimer?.Dispose();
            // Due time zero: the first poll runs at once, then every 100 ms on a thread-pool
            // thread.
            _mediaTimer = _trackers.Count == 0 ? null : new Timer(_ => TrackMedia(), null, TimeSpan.Zero, PollInterval);
        }

        public async Task WaitAllMediaComplete()
        {
            // Polls until no tracked player is playing or End was raised; with no trackers Players
            // is empty and this returns at once.
            while (_ended == 0 && Players().Any(x => x.State == PpPlayerState.ppPlaying))
            {
                await Task.Delay(PollInterval).ConfigureAwait(false);
            }
        }

        public void Dispose()
        {
            _application.SlideShowBegin -= OnBegin;
            _application.SlideShowNextSlide -= OnNextSlide;
            _application.SlideShowNextBuild -= OnNextBuild;
            _application.SlideShowOnNext -= OnNext;
            _application.SlideShowOnPrevious -= OnPrevious;
            _application.SlideShowEnd -= OnEnd;
            _registration.Dispose();
            _mediaTimer?.Dispose();
            _effectTimer.Cancel();
        }

        void SetState(PpSlideShowState state)
        {
            var view = _window.GetView();
            // Once the show is done, its state is left alone.
            if (view != null && view.State != PpSlideShowState.ppSlideShowDone)
            {
                view.State = state;
            }
        }

        List<Player> Players()
        {
            var view = _window.GetView();
            lock (_trackers)
            {
                // The player list is built under the lock so it is not read while
                // AttachMediaTracker clears and refills the entries.
                return view == null ? new List<Player>() : _trackers.Select(x => view.Player(x.ShapeId)).ToList();
            }
        }

        void TrackMedia()
        {
            try
            {
                var view = _window.GetView();
                var slide = view?.GetSlide();
                if (slide == null) return;
                lock (_trackers)
                {
                    foreach (var (shapeId, positions, position) in _trackers)
                    {
                        var now = TimeSpan.FromMilliseconds(view.Player(shapeId).CurrentPosition);
                        // Example: last read 1.5 s, now 3.2 s, bookmarks at 1, 2 and 3 s: 2 s and
                        // 3 s raise BookMark, and the next poll starts after 3.2 s, so neither
                        // fires again.
                        foreach (var passed in positions.Where(x => x > _mediaPosition && x <= now))
                        {
                            var media = SlideMedia.GetMediaInfoFromShape(EffectHelper.FindMediaShape(shapeId, slide));
                            BookMark?.Invoke(this, new SlideShowBookMarkEventArgs(position, media, passed));
                        }
                        _mediaPosition = now;
                    }
                }
            }
            catch (Exception e)
            {
                // An error in one poll is logged at Debug level and swallowed, so the timer keeps
                // polling.
                _logger.Debug(e);
            }
        }

        /// <summary>
        /// Before Start there is no presentation, so every event is ignored.
        /// </summary>
        bool Mine(SlideShowWindow wn) => _presentation != null && ReferenceEquals(wn?.Presentation, _presentation);

        void OnBegin(SlideShowWindow wn)
        {
            if (!Mine(wn)) return;
            // The window from the event replaces the one Run returned.
            _window = wn;
            Raise(SlideShowState.Begin, wn, false);
        }

        void OnNextSlide(SlideShowWindow wn)
        {
            // NextSlide and NextBuild start effects, so they arm the EffectEnd delay; Begin, Next
            // and Previous only report.
            if (Mine(wn)) Raise(SlideShowState.NextSlide, wn, true);
        }

        void OnNextBuild(SlideShowWindow wn)
        {
            if (Mine(wn)) Raise(SlideShowState.NextBuild, wn, true);
        }

        void OnNext(SlideShowWindow wn)
        {
            if (Mine(wn)) Raise(SlideShowState.Next, wn, false);
        }

        void OnPrevious(SlideShowWindow wn)
        {
            if (Mine(wn)) Raise(SlideShowState.Previous, wn, false);
        }

        void OnEnd(Presentation pres)
        {
            if (ReferenceEquals(pres, _presentation)) RaiseEnd();
        }

        void RaiseEnd()
        {
            // The first caller sets the flag and goes on; every later call returns here.
            if (Interlocked.Exchange(ref _ended, 1) != 0) return;
            _effectTimer.Cancel();
            _mediaTimer?.Dispose();
            // Cancel when Stop ran, directly or through the token; otherwise Complete.
            End?.Invoke(this, _stopped ? SlideShowResult.Cancel : SlideShowResult.Complete);
        }

        /// <summary>
        /// Reports the state; when <paramref name="effectsRun"/>, the effects of the current click
        /// start now and EffectEnd follows after their time, unless the show has moved on. The
        /// timer is armed before the handlers run, so a move they make cancels it.
        /// </summary>
        void Raise(SlideShowState state, SlideShowWindow wn, bool effectsRun)
        {
            var view = wn.GetView();
            var slide = view.GetSlide();
            if (slide == null) return;

            var position = GetPosition(view, slide);
            var effects = GetClickEffects(slide, position.ClickIndex);
            var token = CancellationToken.None;
            if (effectsRun)
            {
                // The previous pending EffectEnd is cancelled first, so only the latest click
                // reports one.
                _effectTimer.Cancel();
                _effectTimer = new CancellationTokenSource();
                token = _effectTimer.Token;
            }
            Progress?.Invoke(this, new SlideShowEventArgs(state, position, new IntPtr(wn.HWND), effects));
            if (!effectsRun) return;

            // A cancelled token makes the continuation see IsCanceled; it runs on the thread pool,
            // not on PowerPoint's event thread.
            Task.Delay(GetDuration(effects), token).ContinueWith(t =>
            {
                // Also skipped once End was raised, so EffectEnd never follows End.
                if (t.IsCanceled || _ended != 0) return;
                Progress?.Invoke(this, new SlideShowEventArgs(SlideShowState.EffectEnd, position, new IntPtr(wn.HWND), effects));
            }, TaskScheduler.Default);
        }

        SlideShowPosition GetPosition(SlideShowView view, Slide slide)
        {
            var settings = _presentation.SlideShowSettings;
            // The last slide the show visits: the last one not hidden, within StartingSlide to
            // EndingSlide unless all slides are shown.
            var last = _presentation.Slides.OfType<Slide>()
                .Where(x => x.SlideShowTransition.Hidden != MsoTriState.msoTrue)
                .Where(x => settings.RangeType == PpSlideShowRangeType.ppShowAll || (x.SlideIndex >= settings.StartingSlide && x.SlideIndex <= settings.EndingSlide))
                .LastOrDefault();
            // The current slide is matched to that last slide by reference or, failing that, by
            // SlideID.
            return new SlideShowPosition(slide.GetSlideId(), view.GetClickIndex(), view.GetClickCount(), ReferenceEquals(last, slide) || last?.SlideID == slide.SlideID);
        }

        /// <summary>
        /// The effects a click starts: from that click's effect up to the next click; click 0 is
        /// what runs when the slide starts.
        /// </summary>
        static IReadOnlyList<EffectInfo> GetClickEffects(Slide slide, int clickIndex)
        {
            // Example: triggers click, with, after, click, with and clickIndex 1: the first effect
            // raises the count to 1 and the first three are taken; the fourth raises it to 2 and
            // the loop stops. Click 0 takes the effects before the first on-click one.
            var click = 0;
            var result = new List<EffectInfo>();
            foreach (Effect effect in slide.TimeLine.MainSequence)
            {
                if (effect.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerOnPageClick) click++;
                if (click == clickIndex) result.Add(EffectInfo.CreateInstance(effect));
                if (click > clickIndex) break;
            }
            return result;
        }

        /// <summary>
        /// Effects started with the previous one overlap it; the others follow one another.
        /// </summary>
        static TimeSpan GetDuration(IEnumerable<EffectInfo> effects)
        {
            // Example: A on click 1 s, B with previous 2 s, C after previous 0.5 s: A makes group
            // 1 s, B raises it to 2 s, C adds 2 s to total and starts a group of 0.5 s, giving 2.5
            // s; an effect without timing counts as zero.
            TimeSpan total = TimeSpan.Zero, group = TimeSpan.Zero;
            foreach (var effect in effects)
            {
                var time = effect.Timing?.TotalTime ?? TimeSpan.Zero;
                if (effect.EffectOption == EffectOption.WithPrevious)
                {
                    group = time > group ? time : group;
                }
                else
                {
                    total += group;
                    group = time;
                }
            }
            return total + group;
        }
    }
}
