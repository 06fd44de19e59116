/*
 * The note of the chosen slide in the note editor: hands the editor the note when a slide is
 * chosen, follows the edited text and whether it differs from the saved one, saves it into the
 * .pptx (OpenXml), plays it (all, from the caret, the selection) and asks for a dictionary entry
 * for the selected words in the voice that reads them.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.PPTX;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Hitachi;
using NLog;
using Reactive.Bindings;

namespace Cydevex.RealNarrators.Edit
{
    public class NoteEditService
    {
        private readonly FileSelectionService _fileSelectionService;
        private readonly PlayingSettingsProvider _playingSettingsProvider;
        private readonly IHitVoiceSynth _hitVoiceSynth;
        private readonly MsVoiceSynthes _msVoiceSynthes;
        private readonly ILogger _logger;
        private readonly ReactivePropertySlim<bool> _isTextChanged = new ReactivePropertySlim<bool>();
        private readonly ReactivePropertySlim<ResetText> _originalSlideText = new ReactivePropertySlim<ResetText>(new ResetText(null, true));
        private RnSlide _slide;
        private string _currentText;

        public NoteEditService(FileSelectionService fileSelectionService, SlideSelectionService slideSelectionService, NotePlaybackService playbackService,
            PlayingSettingsProvider playingSettingsProvider, IHitVoiceSynth hitVoiceSynth, MsVoiceSynthes msVoiceSynthes, ILogger logger)
        {
            _fileSelectionService = fileSelectionService;
            PlaybackService = playbackService;
            _playingSettingsProvider = playingSettingsProvider;
            _hitVoiceSynth = hitVoiceSynth;
            _msVoiceSynthes = msVoiceSynthes;
            _logger = logger;
            IsTextChanged = _isTextChanged.ToReadOnlyReactivePropertySlim();
            slideSelectionService.SelectedSlide.Subscribe(OnSlideSelected);
        }

        public NotePlaybackService PlaybackService { get; }

        public IObservable<StringSegment> ReadingPosition => PlaybackService.ReadingPosition;

        /// <summary>True while the edited text is not the saved note.</summary>
        public IReadOnlyReactiveProperty<bool> IsTextChanged { get; }

        /// <summary>The text the editor must show as unmodified: the note of a newly chosen slide, or the note just saved.</summary>
        public IObservable<ResetText> OriginalSlideText => _originalSlideText;

        public event EventHandler<RequestAddDictionaryEventArgs> RequestAddDictionary;

        public void SetCurrentText(string text) => _currentText = text;

        public void SetModified(bool modified) => _isTextChanged.Value = modified;

        /// <summary>Writes the edited text into the note of the slide in its file; throws when the file cannot be written.</summary>
        public void Save()
        {
            var file = _fileSelectionService.SelectedFile.Value;
            if (_slide == null || file == null) return;
            var text = _currentText ?? "";
            using (var document = PptxEditor.OpenWrite(file.FullPath))
            {
                if (!document.EditNote(_slide.SlideId, text)) throw new InvalidOperationException($"Slide {_slide.SlideId} not found in {file.FullPath}.");
                document.Save();
            }
            file.SavedWriteTimeUtc = System.IO.File.GetLastWriteTimeUtc(file.FullPath);
            _logger.Debug("Note of slide {0} saved.", _slide.SlideId);
            _slide.Note = text;
            _originalSlideText.Value = new ResetText(text, false);
            _isTextChanged.Value = false;
        }

        public Task PlayNote() => PlayNoteFrom(new StringSegment(_currentText ?? ""));

        /// <summary>Plays from the caret (a range running to the end of the note).</summary>
        public Task PlayNoteFrom(StringSegment caret) => PlaybackService.PlayNote(caret, Language);

        public Task PlayNoteSelection(StringSegment selection) => PlaybackService.PlayNote(selection, Language);

        /// <summary>Asks for a dictionary entry of the selected words, for the voice the tags before them choose.</summary>
        public void RegisterSelection(StringSegment selection)
        {
            var settings = _playingSettingsProvider.Current(Language, selection.Text.Substring(0, selection.Start));
            var voice = settings.EngineType switch
            {
                EngineType.Sapi or EngineType.Mssp or EngineType.Wrt => _msVoiceSynthes.GetVoice(settings.MsName),
                _ => _hitVoiceSynth.GetVoice(settings.HitachiKind)
            };
            RequestAddDictionary?.Invoke(this, new RequestAddDictionaryEventArgs(selection.ToString(), voice));
        }

        private KnownLanguage Language => _fileSelectionService.SelectedFile.Value?.Language ?? RnFile.DefaultLanguage;

        private void OnSlideSelected(RnSlide slide)
        {
            _slide = slide;
            _currentText = slide?.Note;
            _isTextChanged.Value = false;
            _originalSlideText.Value = new ResetText(slide?.Note, true);
        }

        public class ResetText
        {
            public ResetText(string text, bool slideChanged)
            {
                Text = text;
                SlideChanged = slideChanged;
            }

            /// <summary>Null when no slide is chosen.</summary>
            public string Text { get; }

            /// <summary>True when another slide was chosen (the editor's undo history goes).</summary>
            public bool SlideChanged { get; }
        }
    }

    public class RequestAddDictionaryEventArgs : EventArgs
    {
        public RequestAddDictionaryEventArgs(string text, IVoice voice)
        {
            Text = text;
            Voice = voice;
        }

        public string Text { get; }

        public IVoice Voice { get; }
    }
}
