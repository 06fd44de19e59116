/*
 * The editor's text box list: Refresh reads the text boxes of the selected slide (through
 * PowerPoint) in the order of their effects and positions; each item's Input command writes the
 * box's text into the editor whose context number is the command parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.PptApp.Context;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal class EditTextBoxListViewModel : IDisposable
    {
        private readonly CompositeDisposable d = new CompositeDisposable();

        [InjectionConstructor]
        public EditTextBoxListViewModel(FileSelectionService fileSelectionService, SlideSelectionService slideSelectionService, PptApplication pptApplication, ILogger logger)
        {
            // The list starts empty, so the view has a value before the first Refresh.
            TextBoxes = new ReactiveProperty<IReadOnlyList<SlideTextBoxViewModel>>(new SlideTextBoxViewModel[0]).AddTo(d);
            // Each slide change puts in a new empty array, so boxes from the previous slide
            // disappear until Refresh runs again.
            slideSelectionService.SelectedSlide.Subscribe(_ => TextBoxes.Value = new SlideTextBoxViewModel[0]).AddTo(d);
            Refresh = slideSelectionService.AnySlides.ToReactiveCommand().WithSubscribe(() =>
            {
                var file = fileSelectionService.SelectedFile.Value;
                var slide = slideSelectionService.SelectedSlide.Value;
                // Refresh needs both a selected file and a selected slide; otherwise it does
                // nothing.
                if (file == null || slide == null) return;
                try
                {
                    // The presentation is released at the end of this block. ToList below forces
                    // the lazy Select to run while the presentation is still open.
                    using var presentation = new PptPresentation(file.FullPath, pptApplication);
                    // The index i numbers the rows from zero in the order GetShapeTextInfos
                    // returns them. Each row's command captures its own box x, so running it sends
                    // that box's text. A parameter that is not an int, or null, sends to context
                    // 0.
                    TextBoxes.Value = presentation.GetSlideEditor(slide.SlideId).GetShapeTextInfos()
                        .Select((x, i) => new SlideTextBoxViewModel(x, i, new ReactiveCommand<object>().WithSubscribe(
                            c => EditMessageService.Raise(x.ShapeTextBoxInfo.Text, c as int? ?? 0, InputMethod.Replace))))
                        .ToList();
                }
                catch (Exception e)
                {
                    // On failure the error is only logged and TextBoxes keeps its current value.
                    logger.Error(e);
                }
            }).AddTo(d);
        }

        public EditTextBoxListViewModel()
        {
            // Without services the list holds one sample row, and Refresh has no handler.
            TextBoxes = new ReactiveProperty<IReadOnlyList<SlideTextBoxViewModel>>(new[] { new SlideTextBoxViewModel("テキスト", 0, 0, 0, 0) }).AddTo(d);
            Refresh = new ReactiveCommand().AddTo(d);
        }

        public ReactiveProperty<IReadOnlyList<SlideTextBoxViewModel>> TextBoxes { get; }
        public ReactiveCommand Refresh { get; }

        public void Dispose() => d.Dispose();
    }
}
