/*
 * The slide range dialog: the slides of the file, each with a check box (all checked at first);
 * Continue closes the dialog with true and the checked slides become the range saved.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using Reactive.Bindings;
using Cydevex.RealNarrators.Behavior;

namespace Cydevex.RealNarrators.ViewModels
{
    internal class SlideRangeViewModel
    {
        public SlideRangeViewModel()
        {
            // Each new File value rebuilds the whole list. A null file gives an empty list, and
            // the fresh wrappers all start checked, so earlier check marks do not carry over.
            Slides = File.Select(f => (IReadOnlyList<RnSlideViewModel>)(f?.RnSlides.Select(x => new RnSlideViewModel(x)).ToList() ?? new List<RnSlideViewModel>()))
                .ToReadOnlyReactiveProperty();
            // Both commands only ask DialogCloseRequester to close the dialog. Continue passes
            // true and Cancel passes false, which is how the caller tells them apart.
            Continue = new ReactiveCommand().WithSubscribe(() => DialogCloseRequester.Request(true));
            Cancel = new ReactiveCommand().WithSubscribe(() => DialogCloseRequester.Request(false));
        }

        public ReactiveProperty<RnFile> File { get; } = new ReactiveProperty<RnFile>();
        public ReadOnlyReactiveProperty<IReadOnlyList<RnSlideViewModel>> Slides { get; }
        public DialogCloseRequester DialogCloseRequester { get; } = new DialogCloseRequester();
        public ReactiveCommand Continue { get; }
        public ReactiveCommand Cancel { get; }
    }

    internal class RnSlideViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true so every slide begins checked.
        /// </summary>
        private bool _selected = true;

        public RnSlideViewModel(RnSlide slide)
        {
            Slide = slide;
        }

        public RnSlide Slide { get; }

        public int SlideNumber => Slide.SlideNumber;

        public string ThumbnailPath => Slide.ThumbnailPath;

        public bool Selected
        {
            get => _selected;
            set
            {
                // Returning on an equal value limits PropertyChanged to real changes, so a binding
                // that writes back the same state raises nothing.
                if (_selected == value) return;
                _selected = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name, here "Selected".
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
