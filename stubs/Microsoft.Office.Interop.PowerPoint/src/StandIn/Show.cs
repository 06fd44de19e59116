/*
 * Stand-in for PowerPoint's slide show: settings, window and view. Nothing is shown or timed. The
 * view keeps the current slide and click and raises the application's slide show events when the
 * program moves it (Run, Next, Previous, Exit); media players never play.
 */
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    class SlideShowSettingsImpl : SlideShowSettings
    {
        readonly PresentationImpl _presentation;

        public SlideShowSettingsImpl(PresentationImpl presentation) => _presentation = presentation;

        public PpSlideShowType ShowType { get; set; } = PpSlideShowType.ppShowTypeSpeaker;
        public PpSlideShowAdvanceMode AdvanceMode { get; set; } = PpSlideShowAdvanceMode.ppSlideShowUseSlideTimings;
        public int StartingSlide { get; set; } = 1;
        public int EndingSlide { get; set; } = 1;
        public PpSlideShowRangeType RangeType { get; set; } = PpSlideShowRangeType.ppShowAll;
        public MsoTriState ShowMediaControls { get; set; } = MsoTriState.msoFalse;
        public MsoTriState LoopUntilStopped { get; set; } = MsoTriState.msoFalse;

        /// <summary>
        /// Opens no window here. It only builds the view, makes it the presentation's window and
        /// moves it to the first shown slide, which raises the begin and next-slide events.
        /// PowerPoint opens a real show window.
        /// </summary>
        public SlideShowWindow Run()
        {
            var window = new SlideShowWindowImpl(_presentation);
            _presentation.Window = window;
            window.ViewImpl.GoToSlide(window.ViewImpl.FirstIndex(), true);
            return window;
        }
    }

    class SlideShowWindowImpl : SlideShowWindow
    {
        internal readonly SlideShowViewImpl ViewImpl;

        public SlideShowWindowImpl(PresentationImpl presentation)
        {
            Presentation = presentation;
            ViewImpl = new SlideShowViewImpl(this, presentation);
        }

        public SlideShowView View => ViewImpl;
        public Presentation Presentation { get; }
        /// <summary>
        /// Always 0 here, where PowerPoint gives the handle of the slide show window.
        /// </summary>
        public int HWND => 0;

        /// <summary>
        /// Does nothing here; in PowerPoint it brings the slide show window to the front.
        /// </summary>
        public void Activate()
        {
        }
    }

    class SlideShowViewImpl : SlideShowView
    {
        readonly SlideShowWindowImpl _window;
        readonly PresentationImpl _presentation;
        int _slideIndex;
        int _click;

        public SlideShowViewImpl(SlideShowWindowImpl window, PresentationImpl presentation)
        {
            _window = window;
            _presentation = presentation;
        }

        public PpSlideShowState State { get; set; } = PpSlideShowState.ppSlideShowRunning;
        public Slide Slide => State == PpSlideShowState.ppSlideShowDone ? null : _presentation.SlideList.List.ElementAtOrDefault(_slideIndex - 1);
        public Slide LastSlideViewed { get; private set; }

        SlideShowSettings Settings => _presentation.SlideShowSettings;

        bool Shown(int index)
        {
            var all = Settings.RangeType == PpSlideShowRangeType.ppShowAll;
            var slide = _presentation.SlideList.List.ElementAtOrDefault(index - 1);
            return slide != null && slide.SlideShowTransition.Hidden != MsoTriState.msoTrue
                   && (all || (index >= Settings.StartingSlide && index <= Settings.EndingSlide));
        }

        internal int FirstIndex() => Enumerable.Range(1, _presentation.SlideList.Count).FirstOrDefault(Shown);

        int Following(int index, int step)
        {
            for (var i = index + step; i >= 1 && i <= _presentation.SlideList.Count; i += step)
            {
                if (Shown(i)) return i;
            }
            return 0;
        }

        // A show begins once its first slide is current.
        internal void GoToSlide(int index, bool begin = false)
        {
            if (index == 0)
            {
                Exit();
                return;
            }
            LastSlideViewed = Slide;
            _slideIndex = index;
            _click = 0;
            if (begin) _presentation.App.OnBegin(_window);
            _presentation.App.OnNextSlide(_window);
        }

        public int GetClickIndex() => _click;

        public int GetClickCount() => Slide?.TimeLine.MainSequence.OfType<Effect>().Count(x => x.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerOnPageClick) ?? 0;

        public void Next()
        {
            if (State == PpSlideShowState.ppSlideShowDone) return;
            _presentation.App.OnNext(_window);
            if (_click < GetClickCount())
            {
                _click++;
                _presentation.App.OnNextBuild(_window);
                return;
            }
            var next = Following(_slideIndex, 1);
            GoToSlide(next == 0 && Settings.LoopUntilStopped == MsoTriState.msoTrue ? FirstIndex() : next);
        }

        public void Previous()
        {
            if (State == PpSlideShowState.ppSlideShowDone) return;
            _presentation.App.OnPrevious(_window);
            if (_click > 0)
            {
                _click--;
                return;
            }
            var previous = Following(_slideIndex, -1);
            if (previous != 0) GoToSlide(previous);
        }

        public void GotoClick(int Index) => _click = System.Math.Max(0, System.Math.Min(Index, GetClickCount()));

        public void Exit()
        {
            if (State == PpSlideShowState.ppSlideShowDone) return;
            LastSlideViewed = Slide;
            State = PpSlideShowState.ppSlideShowDone;
            _presentation.Window = null;
            _presentation.App.OnEnd(_presentation);
        }

        /// <summary>
        /// The shape id is ignored, and each call gives a new player that never plays, where
        /// PowerPoint gives the player of that media shape.
        /// </summary>
        public Player Player(int ShapeId) => new PlayerImpl();
    }

    class PlayerImpl : Player
    {
        /// <summary>
        /// The position is always 0 and the state always stopped. In PowerPoint these follow the
        /// media as it plays.
        /// </summary>
        public int CurrentPosition => 0;
        public PpPlayerState State => PpPlayerState.ppStopped;
    }
}
