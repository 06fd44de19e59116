/*
 * Connects a slide-browsing view to a shared selection service. The injected constructor turns the
 * service's slide list, selected slide and any-slides flag into bindable read-only properties. It
 * also wires commands that move the selection by -10, -1, +1 or +10, and those commands can run
 * only while slides exist. User input from the Selection, SliderValue and TextValue setters and
 * from the three typed commands goes to an Update overload that asks the service to select a
 * slide. The service's SelectedSlide stream then comes back through OnSlideSelected, which
 * refreshes the backing fields and raises PropertyChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.FileList;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal class SlideViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Collects every subscription and derived property built in either constructor, so one
        /// Dispose call releases them all.
        /// </summary>
        private readonly CompositeDisposable d = new CompositeDisposable();
        private readonly ILogger _logger;
        private readonly ObservableCollection<RnSlide> _slides;
        private readonly SlideSelectionService _slideSelectionService;
        private RnSlide _selection;
        private double _sliderValue;
        private string _textValue;

        [InjectionConstructor]
        public SlideViewModel(SlideSelectionService slideSelectionService, ILogger logger)
        {
            _slideSelectionService = slideSelectionService;
            _logger = logger;

            // Each time the service publishes a new slide collection, it is wrapped again as a
            // read-only reactive collection on the current thread, and the wrapper becomes the new
            // value of Slides.
            this.Slides = _slideSelectionService.Slides.Select(x => x.ToReadOnlyReactiveCollection(
                Scheduler.CurrentThread, 
                true)
            ).ToReadOnlyReactiveProperty().AddTo(d);

            // This is the only path by which the backing fields learn the current selection; the
            // setters just send requests to the service.
            _slideSelectionService.SelectedSlide
                .Subscribe(OnSlideSelected)
                .AddTo(d);

            // Yields null while nothing is selected, because of the null-conditional access.
            ImagePath = _slideSelectionService.SelectedSlide
                .Select(x => x?.ThumbnailPath)
                .ToReadOnlyReactiveProperty()
                .AddTo(d);
            
            SlideSelectable = _slideSelectionService.AnySlides
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            // The command's CanExecute follows SlideSelectable, so the navigation buttons are
            // disabled when the service reports no slides.
            this.Prev10Slide = this.SlideSelectable
                .ToReactiveCommand()
                .AddTo(d);
            Prev10Slide.Subscribe(() => _slideSelectionService.SelectRelativeSlide(-10))
                .AddTo(d);
            
            this.PrevSlide = this.SlideSelectable
                .ToReactiveCommand()
                .AddTo(d);
            PrevSlide.Subscribe(() => _slideSelectionService.SelectRelativeSlide(-1))
                .AddTo(d);
            
            this.NextSlide = this.SlideSelectable
                .ToReactiveCommand()
                .AddTo(d);
            NextSlide.Subscribe(() => _slideSelectionService.SelectRelativeSlide(1))
                .AddTo(d);

            this.Next10Slide = this.SlideSelectable
                .ToReactiveCommand()
                .AddTo(d);
            Next10Slide.Subscribe(() => _slideSelectionService.SelectRelativeSlide(10))
                .AddTo(d);

            // These commands route to the same Update overloads as the matching property setters.
            SlideSelected = new ReactiveCommand<RnSlide>().WithSubscribe(Update).AddTo(d);
            SliderValueChanged = new ReactiveCommand<double>().WithSubscribe(Update).AddTo(d);
            SlideNumberTextChanged = new ReactiveCommand<string>().WithSubscribe(Update).AddTo(d);
        }

        /// <summary>
        /// Attaches no service, so SlideSelectable and all seven commands stay null; Slides wraps
        /// an empty collection and ImagePath yields an empty string.
        /// </summary>
        public SlideViewModel()
        {
            this.ImagePath = Observable.Return("").ToReadOnlyReactiveProperty().AddTo(d);

            var collection = new ObservableCollection<RnSlide>();
            collection.Add(RnSlide.CreateDymmy());
            collection.Add(RnSlide.CreateDymmy());
            collection.Add(RnSlide.CreateDymmy());
            collection.Add(RnSlide.CreateDymmy());
            this.Slides = new ReadOnlyReactiveCollection<RnSlide>(Observable.Empty<RnSlide>(), new ObservableCollection<RnSlide>(), null, null, true)
                .ToReadOnlyProperty().AddTo(d);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ReadOnlyReactiveProperty<ReadOnlyReactiveCollection<RnSlide>> Slides { get; }
        public ReadOnlyReactiveProperty<string> ImagePath { get; }
        public ReadOnlyReactiveProperty<bool> SlideSelectable { get; }
        public ReactiveCommand<RnSlide> SlideSelected { get; }
        public ReactiveCommand<double> SliderValueChanged { get; }
        public ReactiveCommand<string> SlideNumberTextChanged { get; }

        public RnSlide Selection
        {
            get => _selection;
            set
            {
                // The equality check stops a binding that writes back the same value from sending
                // a second select request.
                if (Equals(value, _selection)) return;
                _selection = value;
                Update(value);
            }
        }

        public double SliderValue
        {
            get => _sliderValue;
            set
            {
                if (value.Equals(_sliderValue)) return;
                _sliderValue = value;
                Update(value);
            }
        }

        public string TextValue
        {
            get => _textValue;
            set
            {
                if (value == _textValue) return;
                _textValue = value;
                Update(value);
            }
        }

        public ReactiveCommand Prev10Slide { get; }
        public ReactiveCommand PrevSlide { get; }
        public ReactiveCommand NextSlide { get; }
        public ReactiveCommand Next10Slide { get; }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Update(RnSlide value)
        {
            _slideSelectionService.SelectSlideAsync(value);
        }

        /// <summary>
        /// The cast truncates toward zero, so 3.7 becomes slide 3; unlike the text path, this
        /// overload does no range check.
        /// </summary>
        private void Update(double value)
        {
            var slideNumber = (int) value;

            _slideSelectionService.SelectSlideNumber(slideNumber);
        }

        private void Update(string value)
        {
            if (int.TryParse(value, out var slideNumber))
            {
                // Slide numbers are 1-based: with 12 slides, "5" selects slide 5, while "0", "13"
                // or non-numeric text is ignored.
                if (1 <= slideNumber && slideNumber <= Slides.Value.Count)
                {
                    _slideSelectionService.SelectSlideNumber(slideNumber);
                }
            }
        }

        private void OnSlideSelected(RnSlide slide)
        {
            _selection = slide;
            // With no selection, the slider falls back to 0 and the text to an empty string.
            _sliderValue = slide?.SlideNumber ?? 0;
            // "N0" groups digits by the current culture, so 1234 shows as "1,234" in en-US.
            _textValue = slide?.SlideNumber.ToString("N0") ?? "";

            // The fields were set directly rather than through the setters, so this refresh does
            // not send another select request back to the service.
            OnPropertyChanged(nameof(Selection));
            OnPropertyChanged(nameof(SliderValue));
            OnPropertyChanged(nameof(TextValue));
        }

        public void Dispose()
        {
            d.Dispose();
        }
    }
}
