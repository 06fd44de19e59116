/*
 * The editor's animation list: Refresh splits the note being edited, builds the slide's embed
 * info from it (narrations, captions, BGM and the slide's own effects, as they would be
 * embedded) and shows it as rows of Rn3AnimationViewModel. The list empties when the slide
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.TextProcessing;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal class EditAnimationListViewModel : IDisposable
    {
        private readonly CompositeDisposable d = new CompositeDisposable();

        [InjectionConstructor]
        public EditAnimationListViewModel(SlideSelectionService slideSelectionService, EditViewShareDocumentHolder documentHolder, ITextSplitter textSplitter, ILogger logger)
        {
            // Animations holds one inner list of rows per group from Rn3AnimationViewModelFactory.
            // It starts empty so the view has a value before the first Refresh.
            Animations = new ReactiveProperty<IList<IList<Rn3AnimationViewModel>>>(new List<IList<Rn3AnimationViewModel>>()).AddTo(d);
            // Each slide change puts in a new empty list instead of clearing the old one. The
            // value therefore changes reference and bindings see it, and no rows from the previous
            // slide stay next to the new slide.
            slideSelectionService.SelectedSlide.Subscribe(_ => Animations.Value = new List<IList<Rn3AnimationViewModel>>()).AddTo(d);

            // Refresh can run only while AnySlides is true. Being an AsyncReactiveCommand, it is
            // also disabled while its own handler is still awaiting.
            Refresh = slideSelectionService.AnySlides.ToAsyncReactiveCommand().AddTo(d);
            Refresh.Subscribe(async () =>
            {
                var slide = slideSelectionService.SelectedSlide.Value;
                if (slide == null) return;
                try
                {
                    // The text comes first from the shared edit document, so unsaved edits show in
                    // the list. If no document is loaded it falls back to the slide's stored note,
                    // and then to an empty string.
                    var text = documentHolder.Document.Value?.Text ?? slide.Note ?? "";
                    // CancellationToken.None means a split that has started cannot be cancelled
                    // from here.
                    var split = await textSplitter.Split(new StringSegment(text), CancellationToken.None);
                    Animations.Value = await Rn3AnimationViewModelFactory.Create(slide, EmbedInfoFactory.Create(slide, split, slide.EffectInfos));
                }
                catch (Exception e)
                {
                    // A failed split or build is only logged, and Animations keeps its previous
                    // value.
                    logger.Error(e);
                }
            }).AddTo(d);
        }

        /// <summary>
        /// Without services the list is filled from CreateDummy, and Refresh is a command with no
        /// handler.
        /// </summary>
        public EditAnimationListViewModel()
        {
            Animations = new ReactiveProperty<IList<IList<Rn3AnimationViewModel>>>(Rn3AnimationViewModelFactory.CreateDummy()).AddTo(d);
            Refresh = new AsyncReactiveCommand().AddTo(d);
        }

        public ReactiveProperty<IList<IList<Rn3AnimationViewModel>>> Animations { get; }

        public AsyncReactiveCommand Refresh { get; }

        public void Dispose() => d.Dispose();
    }
}
