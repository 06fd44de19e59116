/*
 * The editor's bookmark panel: Refresh reads the media shapes of the selected slide (through
 * PowerPoint) with their bookmarks and files; the view plays the chosen media and writes a
 * <SBookmark id,position> tag for the position chosen (EditBookmarkView). The lists empty when
 * the slide changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PptApp.Edit;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal class EditBookmarkViewModel : IDisposable
    {
        private readonly CompositeDisposable d = new CompositeDisposable();
        /// <summary>
        /// _paths maps each media found by the last Refresh to the file returned by GetMedia.
        /// Refresh replaces the whole map, and MediaPath reads it.
        /// </summary>
        private IDictionary<MediaInfo, string> _paths = new Dictionary<MediaInfo, string>();

        [InjectionConstructor]
        public EditBookmarkViewModel(FileSelectionService fileSelectionService, SlideSelectionService slideSelectionService, PptApplication pptApplication, ILogger logger)
            : this()
        {
            // Emptying Medias on a slide change moves SelectedMedia to null, which in turn gives
            // BookMarks an empty array and MediaPath null.
            slideSelectionService.SelectedSlide.Subscribe(_ => Medias.Value = new MediaInfo[0]).AddTo(d);
            Refresh = slideSelectionService.AnySlides.ToReactiveCommand().WithSubscribe(() =>
            {
                var file = fileSelectionService.SelectedFile.Value;
                var slide = slideSelectionService.SelectedSlide.Value;
                // Refresh needs both a selected file and a selected slide; with either one missing
                // it does nothing.
                if (file == null || slide == null) return;
                try
                {
                    // The presentation is opened anew on every Refresh and released when the try
                    // block ends, after all media and paths are read.
                    using var presentation = new PptPresentation(file.FullPath, pptApplication);
                    var editor = presentation.GetSlideEditor(slide.SlideId);
                    var medias = editor.GetMediaInfos();
                    // _paths is filled before Medias.Value is set. Setting Medias moves
                    // SelectedMedia, and MediaPath's lookup must then find the new entries. If two
                    // MediaInfo keys compare equal, ToDictionary throws, the error is logged
                    // below, and Medias stays as it was.
                    _paths = medias.ToDictionary(x => x, x => editor.GetMedia(x));
                    Medias.Value = medias;
                }
                catch (Exception e)
                {
                    logger.Error(e);
                }
            }).AddTo(d);
        }

        public EditBookmarkViewModel()
        {
            Medias = new ReactiveProperty<IReadOnlyList<MediaInfo>>(new MediaInfo[0]).AddTo(d);
            // Every new Medias value selects its first entry again, or null when the list is
            // empty.
            SelectedMedia = Medias.Select(x => x.FirstOrDefault()).ToReactiveProperty().AddTo(d);
            BookMarks = SelectedMedia.Select(x => x?.BookMarks ?? new BookMarkInfo[0]).ToReadOnlyReactiveProperty().AddTo(d);
            // MediaPath is null when nothing is selected or when the selected media has no entry
            // in _paths.
            MediaPath = SelectedMedia.Select(x => x != null && _paths.TryGetValue(x, out var p) ? p : null).ToReadOnlyReactiveProperty().AddTo(d);
            Refresh = new ReactiveCommand().AddTo(d);
        }

        public ReactiveProperty<IReadOnlyList<MediaInfo>> Medias { get; }
        public ReactiveProperty<MediaInfo> SelectedMedia { get; }
        public ReadOnlyReactiveProperty<IReadOnlyList<BookMarkInfo>> BookMarks { get; }
        /// <summary>The file of the chosen media, for the player.</summary>
        public ReadOnlyReactiveProperty<string> MediaPath { get; }
        public ReactiveCommand Refresh { get; }

        public void Dispose() => d.Dispose();
    }
}
