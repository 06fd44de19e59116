/*
 * Backs a caption window shown during a real-time slide show. Caption text arrives from the slide
 * show context through its SetCaption event and is written into an AvalonEdit document, and the
 * window's buttons are routed back to that same context. Visibility, position, font and colors are
 * read from the caption and slide-show settings when the object is built. The window handle,
 * parent rectangle and topmost state follow the WindowWatcher streams. Every reactive property,
 * subscription and command goes into one CompositeDisposable, so Dispose tears them all down
 * together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Windows;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Presenting;
using Cydevex.RealNarrators.Presenting.RealTime;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.Watcher;
using Unity;
using ColorConverter = System.Windows.Media.ColorConverter;

namespace Cydevex.RealNarrators.ViewModels
{
    class CaptionViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly ICaptionSettings _captionSettings;
        private readonly IRealTimeSlideShowSettings _realTimeSlideShowSettings;
        private readonly WindowWatcher _windowWatcher;
        private readonly ISlideShowContext _slideShowContext;
        /// <summary>
        /// Captured in the injected constructor and used by SlideShowContextOnSetCaption to marshal
        /// text updates, so that constructor has to run on the UI thread that owns TextDocument.
        /// </summary>
        private readonly SynchronizationContext _context;
        private readonly NLog.ILogger _logger;


        /// <summary>
        /// Owns each reactive property, subscription and command created in the constructors;
        /// Dispose releases them as a unit.
        /// </summary>
        private readonly CompositeDisposable d = new CompositeDisposable();

        /// <summary>
        /// Starts false; CancelClosing returns its negation, so while it stays false every attempt
        /// to close the window is cancelled.
        /// </summary>
        public ReactiveProperty<bool> CanClose { get; }


        public IList<RealtimeSlideShowCaptionPosition> Positions { get; }
            = EnumHelper.GetValues<RealtimeSlideShowCaptionPosition>().ToList();

        public ReadOnlyReactiveProperty<bool> ShowCaption { get; }

        public ReadOnlyReactiveProperty<bool> ShowMediaControl { get; }

        public ReactiveProperty<WindowState> WindowState { get; }

        public ReactiveProperty<RealtimeSlideShowCaptionPosition> Position { get; }

        public WindowCloseRequester WindowCloseRequester { get; } = new WindowCloseRequester();

        public ReadOnlyReactiveProperty<IntPtr> Hwnd { get; }

        public ReadOnlyReactiveProperty<Rect> ParentWindowRect { get; }

        public ReadOnlyReactiveProperty<bool> TopMost { get; }

        public ReadOnlyReactiveProperty<bool> ShowPlay { get; }

        public ReadOnlyReactiveProperty<bool> ShowPause { get; }

        
        public ICSharpCode.AvalonEdit.Document.TextDocument TextDocument { get; } 

        public ReadOnlyReactiveProperty<Font> Font { get; }

        public ReadOnlyReactiveProperty<System.Windows.Media.Color> FontColor { get; }

        public ReadOnlyReactiveProperty<System.Windows.Media.Color> BackColor { get; }


        public ReactiveCommand Stop { get; }
        
        public ReactiveCommand Play { get; }
        
        public ReactiveCommand Pause { get; }
        
        public ReactiveCommand Prev { get; }

        public ReactiveCommand Next { get; }

        public ReactiveCommand<object> Hide { get; }
        

        public DelegateClosingCanceller ClosingCanceller { get; }
        

        [InjectionConstructor]
        public CaptionViewModel(ICaptionSettings captionSettings, IRealTimeSlideShowSettings realTimeSlideShowSettings, WindowWatcher windowWatcher, ISlideShowContext context)
        {
            this._context = SynchronizationContext.Current;
            this._logger = NLog.LogManager.GetCurrentClassLogger();
            _captionSettings = captionSettings;
            _realTimeSlideShowSettings = realTimeSlideShowSettings;
            _windowWatcher = windowWatcher;
            _slideShowContext = context;
            // The handler only queues work on the captured context, so a caption raised before
            // construction finishes is applied afterwards on that context rather than touching a
            // TextDocument that is not yet assigned.
            _slideShowContext.SetCaption += SlideShowContextOnSetCaption;

            CanClose = new ReactiveProperty<bool>(false)
                .AddTo(d);

          
            ClosingCanceller = new DelegateClosingCanceller(CancelClosing);

            // Observable.Return(true) makes both flags permanently true, so the Play and Pause
            // commands derived from them below are always executable.
            ShowPlay = Observable.Return(true)
                .ToReadOnlyReactiveProperty()
                .AddTo(d);
            ShowPause = Observable.Return(true)
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            TextDocument = new ICSharpCode.AvalonEdit.Document.TextDocument()
            {
                
            };


            // The setting is read once here; Observable.Return emits it immediately, replacing the
            // initial true, and later setting changes do not reach this property.
            ShowCaption = Observable.Return(_captionSettings.ShowCaption)
                .ToReadOnlyReactiveProperty(true)
                .AddTo(d);

            ShowMediaControl = Observable.Return(_realTimeSlideShowSettings.ShowControlPanel)
                .ToReadOnlyReactiveProperty(true)
                .AddTo(d);
            // Converted once from the caption setting; after that, Position is a writable property
            // the view can change without touching the settings.
            Position = new ReactiveProperty<RealtimeSlideShowCaptionPosition>(ToRealtimePosition(_captionSettings.TextBoxPosition))
                .AddTo(d);


            Hwnd = _windowWatcher.Hwnd
                .ToReadOnlyReactiveProperty()
                .AddTo(d);
            ParentWindowRect = _windowWatcher.ParentWindowPosition
                .ToReadOnlyReactiveProperty()
                .AddTo(d);


            WindowState = new ReactiveProperty<WindowState>(System.Windows.WindowState.Normal)
                .AddTo(d);

            // TopMost has no initial value of its own and simply follows the watcher's Showing
            // stream.
            TopMost = _windowWatcher.Showing
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            Font = _captionSettings.Font
                .ToReadOnlyProperty()
                .AddTo(d);
            FontColor = _captionSettings.FontColor
                .ToReadOnlyProperty()
                .AddTo(d);
            // The background alpha comes from TextBoxOpacity via ResultSelector and is computed
            // once from the setting values current at construction.
            BackColor = ResultSelector(_captionSettings.BackColor, _captionSettings.TextBoxOpacity)
                .ToReadOnlyProperty()
                .AddTo(d);

            Next = new ReactiveCommand()
                .WithSubscribe(OnNextPushed)
                .AddTo(d);

            Prev = new ReactiveCommand()
                .WithSubscribe(OnPrevPushed)
                .AddTo(d);

            // Built from ShowPlay, so the command's CanExecute follows that flag, which is always
            // true.
            Play = ShowPlay.ToReactiveCommand()
                .WithSubscribe(OnPlayPushed)
                .AddTo(d);

            Pause = ShowPause.ToReactiveCommand()
                .WithSubscribe(OnPausePushed)
                .AddTo(d);

            Stop = new ReactiveCommand()
                .WithSubscribe(OnStopPushed)
                .AddTo(d);

            // Takes an object parameter from the view, which OnHidePushed ignores.
            Hide = new ReactiveCommand<object>()
                .WithSubscribe(OnHidePushed)
                .AddTo(d);
        }

        //デザイン時用
        public CaptionViewModel()
        {
            // Only the properties a designer renders are set here; commands, CanClose, Hwnd and
            // the injected services stay null, so this instance cannot drive a slide show.
            TextDocument = new ICSharpCode.AvalonEdit.Document.TextDocument("サンプルテキスト");
            TextDocument.Text = "SSSSSSSSSSSSSSSSS";

            ShowCaption = Observable.Empty<bool>()
                .ToReadOnlyReactiveProperty(true)
                .AddTo(d);

            ShowMediaControl = Observable.Empty<bool>()
                .ToReadOnlyReactiveProperty(true)
                .AddTo(d);
            Position = Observable.Empty<RealtimeSlideShowCaptionPosition>()
                .ToReactiveProperty(RealtimeSlideShowCaptionPosition.BottomHorizontal)
                .AddTo(d);

            WindowState = new ReactiveProperty<WindowState>(System.Windows.WindowState.Normal)
                .AddTo(d);


            Font = System.Drawing.SystemFonts.DefaultFont.ToReadOnlyProperty()
                .AddTo(d);
            FontColor = System.Windows.Media.Colors.White.ToReadOnlyProperty()
                .AddTo(d);
            BackColor = System.Windows.Media.Color.FromArgb(128, 128, 128, 128).ToReadOnlyProperty()
                .AddTo(d);
        }

        public void Dispose()
        {
            d.Dispose();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Runs on whatever thread raises SetCaption; Post queues the assignment onto the captured
        /// context because an AvalonEdit TextDocument may only be changed on its owning thread.
        /// Each event replaces the whole text, discarding the previous caption.
        /// </summary>
        private void SlideShowContextOnSetCaption(object sender, string e)
        {
            _context.Post(s =>
            {
                this.TextDocument.Text = e;
            }, null);
        }

        /// <summary>
        /// This and the button handlers below only forward to the matching ISlideShowContext call;
        /// whether a button is enabled is decided by each command's source.
        /// </summary>
        private void OnStopPushed()
        {
            _slideShowContext.CaptionOnStop();
        }

        private void OnPlayPushed()
        {
            _slideShowContext.CaptionOnPlay();
        }

        private void OnNextPushed()
        {
            _slideShowContext.CaptionOnNext();
        }

        private void OnPrevPushed()
        {
            _slideShowContext.CaptionOnPrev();
        }

        private void OnPausePushed()
        {
            _slideShowContext.CaptionOnPause();
        }

        /// <summary>
        /// Minimizes the caption window first, then hands focus back to the slide show window.
        /// </summary>
        private void OnHidePushed(object obj)
        {
            WindowState.Value = System.Windows.WindowState.Minimized;
            _slideShowContext.FocusToSlideShowWindow();
        }

        /// <summary>
        /// Returns a copy of color with its alpha replaced by 255*f; Color is a struct, so the
        /// settings value is untouched. Example: f = 0.5 gives 127.5, which Convert.ToByte rounds
        /// to even, giving A = 128. A product that rounds outside 0..255 makes Convert.ToByte throw
        /// OverflowException.
        /// </summary>
        private System.Windows.Media.Color ResultSelector(System.Windows.Media.Color color, float f)
        {
            var newColor = color;
            newColor.A = Convert.ToByte(255 * f);
            return newColor;
        }

        /// <summary>
        /// Used by ClosingCanceller: returning true cancels the close, so the window closes only
        /// once CanClose is true.
        /// </summary>
        private bool CancelClosing(object arg)
        {
            return!CanClose.Value;
        }

        /// <summary>
        /// Only TopHorizontal maps to TopHorizontal; every other caption mode falls back to
        /// BottomHorizontal.
        /// </summary>
        private static RealtimeSlideShowCaptionPosition ToRealtimePosition(PptApp.Edit.CaptionMode mode)
        {
            if(mode == PptApp.Edit.CaptionMode.TopHorizontal)
                return RealtimeSlideShowCaptionPosition.TopHorizontal;
            return RealtimeSlideShowCaptionPosition.BottomHorizontal;
        }
    }
}
