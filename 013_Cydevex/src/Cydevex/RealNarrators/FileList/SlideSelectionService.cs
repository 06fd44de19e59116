/*
 * The slide chosen in the chosen file. Choosing another file shows its slides and chooses the
 * first; a new slide choice is announced first (SlideSelecting) and does not happen when a
 * listener cancels it. When the slides are read again, the slide with the same number is chosen.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;

namespace Cydevex.RealNarrators.FileList
{
    public class SlideSelectionService
    {
        private readonly ReactivePropertySlim<ObservableCollection<RnSlide>> _slides =
            new ReactivePropertySlim<ObservableCollection<RnSlide>>(new ObservableCollection<RnSlide>());
        private readonly ReactivePropertySlim<RnSlide> _selectedSlide = new ReactivePropertySlim<RnSlide>();

        public SlideSelectionService(FileSelectionService fileSelectionService)
        {
            Slides = _slides;
            SelectedSlide = _selectedSlide.ToReadOnlyReactivePropertySlim();
            AnySlides = _slides.Select(c => c.CollectionChangedAsObservable().Select(_ => c.Count > 0).StartWith(c.Count > 0))
                .Switch()
                .DistinctUntilChanged();
            fileSelectionService.SelectedFile.Subscribe(OnFileSelected);
        }

        public IObservable<ObservableCollection<RnSlide>> Slides { get; }

        public IReadOnlyReactiveProperty<RnSlide> SelectedSlide { get; }

        public IObservable<bool> AnySlides { get; }

        public event CancelEventHandler SlideSelecting;

        /// <summary>Chooses the slide unless a listener cancels; false when cancelled.</summary>
        public Task<bool> SelectSlideAsync(RnSlide slide)
        {
            if (slide == null || slide == _selectedSlide.Value) return Task.FromResult(true);
            var args = new CancelEventArgs();
            SlideSelecting?.Invoke(this, args);
            if (args.Cancel) return Task.FromResult(false);
            _selectedSlide.Value = slide;
            return Task.FromResult(true);
        }

        /// <summary>Chooses the slide with that number (from 1), if there is one.</summary>
        public void SelectSlideNumber(int slideNumber)
        {
            var slide = _slides.Value.FirstOrDefault(x => x.SlideNumber == slideNumber);
            if (slide != null) SelectSlideAsync(slide);
        }

        /// <summary>Moves the choice by <paramref name="offset"/> slides, stopping at the first and the last.</summary>
        public void SelectRelativeSlide(int offset)
        {
            var slides = _slides.Value;
            if (slides.Count == 0) return;
            var index = Math.Clamp(slides.IndexOf(_selectedSlide.Value) + offset, 0, slides.Count - 1);
            SelectSlideAsync(slides[index]);
        }

        private void OnFileSelected(RnFile file)
        {
            var old = _slides.Value;
            old.CollectionChanged -= OnSlidesChanged;
            var slides = file?.RnSlides ?? new ObservableCollection<RnSlide>();
            slides.CollectionChanged += OnSlidesChanged;
            _slides.Value = slides;
            _selectedSlide.Value = slides.FirstOrDefault();
        }

        private void OnSlidesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var slides = _slides.Value;
            var selected = _selectedSlide.Value;
            if (selected != null && slides.Contains(selected)) return;
            var number = selected?.SlideNumber ?? 1;
            _selectedSlide.Value = slides.FirstOrDefault(x => x.SlideNumber == number) ?? slides.LastOrDefault();
        }
    }
}
