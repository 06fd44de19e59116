/*
 * Backs the note editor window with reactive properties and commands that the view binds to. The
 * injected constructor derives these from shared services and settings. Appearance follows
 * EditSettings, Play and Stop availability follows PlaybackService.NotePlaying, window activity
 * follows the exclusive work lock, and each command forwards to a NoteEditService call. Every
 * property, command and subscription created here is added to the CompositeDisposable d, so one
 * Dispose call tears the whole graph down. The parameterless constructor fills the same properties
 * from constant values and subscribes no command handlers, so an instance can exist without any
 * services.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Highlighting;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Edit;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Shared;
using Cydevex.RealNarrators.Tags;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal class EditorViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly EditSettings _editSettings;
        private readonly NoteEditService _noteEditService;
        private readonly WindowSettings _windowSettings;
        private readonly ExclusiveWorkLock _exclusiveWorkLock;
        private readonly ProgressModel _progressModel;
        private readonly SlideSelectionService _slideSelectionService;
        private readonly TagList _tagList;
        /// <summary>
        /// Collects the disposables made in the constructors and in CreateContextMenu; Dispose
        /// releases them all at once.
        /// </summary>
        private readonly CompositeDisposable d = new CompositeDisposable();

        /// <summary>
        /// Every value here comes from a constant observable. Play, Stop, PlayFrom and others can
        /// execute, but nothing is subscribed to them, so executing a command has no effect.
        /// </summary>
        public EditorViewModel()
        {
            Title = "".ToReadOnlyProperty().AddTo(d);
            Width = new ReactiveProperty<int>(1280).AddTo(d);
            Height = new ReactiveProperty<int>(800).AddTo(d);
            Left = new ReactiveProperty<int>(100).AddTo(d);
            Top = new ReactiveProperty<int>(100).AddTo(d);
            IsViewActive = true.ToReadOnlyProperty().AddTo(d);
            EditToolHeight = new ReactiveProperty<GridLength>(new GridLength(100));
            Enable = true.ToReadOnlyProperty().AddTo(d);
            ReadingPosition = ((StringSegment)null).ToReadOnlyProperty().AddTo(d);
            TagList = Observable.Return<TagList>(_tagList).ToReadOnlyReactiveProperty().AddTo(d);
            EnableAutoSelect = new ReactiveProperty<bool>();
            SelectedFont = System.Drawing.SystemFonts.DefaultFont.ToReadOnlyProperty().AddTo(d);
            SelectedColor = Colors.Red.ToReadOnlyProperty().AddTo(d);
            ReadingColor = Colors.Red.ToReadOnlyProperty().AddTo(d);
            Highlighting = ((IHighlightingDefinition)null).ToReadOnlyProperty().AddTo(d);
            CaretText = new ReactiveProperty<StringSegment>().AddTo(d);
            SelectionText = new ReactiveProperty<StringSegment>().AddTo(d);
            IsSelecting = new ReactiveProperty<bool>().AddTo(d);
            ShowTag = new ReactiveProperty<bool>().AddTo(d);
            ShowTranslate = new ReactiveProperty<bool>().AddTo(d);
            ShowSettings = new ReactiveProperty<bool>().AddTo(d);
            ShowAnimeList = new ReactiveProperty<bool>().AddTo(d);
            ShowMediaList = new ReactiveProperty<bool>().AddTo(d);
            ShowPlay = true.ToReadOnlyProperty().AddTo(d);
            ShowStop = true.ToReadOnlyProperty().AddTo(d);
            // cv is true only while the latest values of ShowPlay and IsSelecting are both true.
            // For example, with a selection made while a note plays, ShowPlay is false, so cv is
            // false and PlaySelection is disabled.
            var cv = new IObservable<bool>[] { ShowPlay, IsSelecting }.CombineLatestValuesAreAllTrue().ToReadOnlyReactiveProperty().AddTo(d);
            Play = ShowPlay.ToReactiveCommand().AddTo(d);
            Stop = ShowStop.ToReactiveCommand().AddTo(d);
            Save = new ReactiveCommand().AddTo(d);
            PlayFrom = ShowPlay.ToReactiveCommand().AddTo(d);
            PlaySelection = cv.ToReactiveCommand().AddTo(d);
            RegisterSelection = IsSelecting.ToReactiveCommand().AddTo(d);
            
            EditTagInputViewModel = new EditTagInputViewModel();
            EditSettingViewModel = new EditSettingViewModel();
            EditAnimationListViewModel = new EditAnimationListViewModel();
            EditBookmarkViewModel = new EditBookmarkViewModel();
            TranslationViewModel = new TranslationViewModel();

            ContextMenuSource = new ReactiveCollection<MenuItemSource>();
        }

        /// <summary>
        /// Unity builds the view model through this overload because of the InjectionConstructor
        /// attribute. All collaborators arrive as arguments except EditTextBoxListViewModel, which
        /// is set through its Dependency property afterwards.
        /// </summary>
        [InjectionConstructor]
        public EditorViewModel(EditViewShareDocumentHolder shareDocumentHolder,
            SlideSelectionService slideSelectionService,
            TagList tagList,
            EditSettings editSettings,
            NoteEditService noteEditService,
            EditTagInputViewModel editTagInputVm,
            EditSettingViewModel editSettingVm,
            EditAnimationListViewModel editAnimationVm,
            EditBookmarkViewModel editBookmarkVm,
            TranslationViewModel translationViewModel,
            WindowSettings windowSettings,
            ExclusiveWorkLock exclusiveWorkLock,
            ProgressModel progressModel)
        {
            ShareDocumentHolder = shareDocumentHolder;
            EditTagInputViewModel = editTagInputVm;
            EditSettingViewModel = editSettingVm;
            EditAnimationListViewModel = editAnimationVm;
            EditBookmarkViewModel = editBookmarkVm;
            TranslationViewModel = translationViewModel;
            _slideSelectionService = slideSelectionService;
            _tagList = tagList;
            _editSettings = editSettings;
            _noteEditService = noteEditService;
            _windowSettings = windowSettings;
            _exclusiveWorkLock = exclusiveWorkLock;
            _progressModel = progressModel;

            var title = CompileConstans.GetName();
            Title = title.ToReadOnlyProperty().AddTo(d);
            Width = new ReactiveProperty<int>(1280).AddTo(d);
            Height = new ReactiveProperty<int>(800).AddTo(d);
            Left = new ReactiveProperty<int>(100).AddTo(d);
            Top = new ReactiveProperty<int>(100).AddTo(d);
            // The view becomes inactive whenever NoWork on the shared lock reports false. This is
            // the same lock that OnSave enters through StartProcess.
            IsViewActive = _exclusiveWorkLock.NoWork.ToReadOnlyReactiveProperty().AddTo(d);

            // Binds two ways to the window settings. The stored number is wrapped in a GridLength
            // for the view, and a height the user drags is written back through GridLength.Value.
            EditToolHeight = _windowSettings.ToReactivePropertyAsSynchronized(x => x.EditToolHeight,
                d => new GridLength(d), l => l.Value).AddTo(d);

            // Editing is enabled only while the slide selection service reports that slides exist.
            Enable = _slideSelectionService.AnySlides.ToReadOnlyReactiveProperty().AddTo(d);
            ReadingPosition = _noteEditService.ReadingPosition.ToReadOnlyReactiveProperty().AddTo(d);
            TagList = Observable.Return<TagList>(_tagList).ToReadOnlyReactiveProperty().AddTo(d);
            // This is a two-way binding, so toggling auto-select in the view writes
            // NoteEditAutoSelect straight into the edit settings.
            EnableAutoSelect = _editSettings.ToReactivePropertyAsSynchronized(x => x.NoteEditAutoSelect).AddTo(d);
            // Passing true makes ObserveProperty emit the current setting on subscribe. The font
            // and colours therefore start from the stored values rather than from type defaults,
            // and they update on each later change.
            SelectedFont = _editSettings.ObserveProperty(x => x.NoteEditFont, true)
                .ToReadOnlyReactiveProperty().AddTo(d);
            SelectedColor = _editSettings.ObserveProperty(x => x.NoteEditFontColor, true)
                .ToReadOnlyReactiveProperty().AddTo(d);
            ReadingColor = _editSettings.ObserveProperty(x => x.NoteEditReadingColor, true)
                .ToReadOnlyReactiveProperty().AddTo(d);
            // Each change of the tag colour setting builds a new HighlightingDefinition from the
            // injected tag list and that colour. The view then receives a fresh definition object
            // rather than a modified one.
            Highlighting = _editSettings.ObserveProperty(x => x.NoteEditFontTagColor, true)
                .Select(x => new HighlightingDefinition(tagList, x))
                .ToReadOnlyReactiveProperty<IHighlightingDefinition>().AddTo(d);
            CaretText = new ReactiveProperty<StringSegment>().AddTo(d);
            SelectionText = new ReactiveProperty<StringSegment>().AddTo(d);
            IsSelecting = new ReactiveProperty<bool>().AddTo(d);
            ShowTag = new ReactiveProperty<bool>().AddTo(d);
            ShowTranslate = new ReactiveProperty<bool>().AddTo(d);
            ShowSettings = new ReactiveProperty<bool>().AddTo(d);
            ShowAnimeList = new ReactiveProperty<bool>().AddTo(d);
            ShowMediaList = new ReactiveProperty<bool>().AddTo(d);
            // ShowPlay is the negation of NotePlaying, seeded with true so Play is available
            // before playback reports anything. ShowStop mirrors NotePlaying directly. As a
            // result, Play and Stop are enabled for opposite states of the same stream.
            ShowPlay = noteEditService.PlaybackService.NotePlaying.Select(x => !x).ToReadOnlyReactiveProperty(true).AddTo(d);
            ShowStop = noteEditService.PlaybackService.NotePlaying.ToReadOnlyReactiveProperty().AddTo(d);
            var cv = new IObservable<bool>[] { ShowPlay, IsSelecting }.CombineLatestValuesAreAllTrue().ToReadOnlyReactiveProperty().AddTo(d);
            Play = ShowPlay.ToReactiveCommand().AddTo(d);
            Stop = ShowStop.ToReactiveCommand().AddTo(d);
            // Save can execute only while the note edit service reports unsaved text changes.
            Save = _noteEditService.IsTextChanged.ToReactiveCommand().AddTo(d);
            PlayFrom = ShowPlay.ToReactiveCommand().AddTo(d);
            PlaySelection = cv.ToReactiveCommand().AddTo(d);
            RegisterSelection = IsSelecting.ToReactiveCommand().AddTo(d);
            // Handlers are attached only after all commands exist. Stop is routed straight to
            // CancelNotePlay on the playback service, without a wrapper method.
            Play.Subscribe(OnPlay).AddTo(d);
            Stop.Subscribe(noteEditService.PlaybackService.CancelNotePlay).AddTo(d);
            Save.Subscribe(OnSave).AddTo(d);
            PlayFrom.Subscribe(OnPlayFrom).AddTo(d);
            PlaySelection.Subscribe(OnPlaySelection).AddTo(d);
            RegisterSelection.Subscribe(OnRegisterSelection).AddTo(d);
            // The context menu is built once, from the input tags present at construction; nothing
            // in this class rebuilds it later.
            ContextMenuSource = CreateContextMenu(tagList);
        }

        public ReadOnlyReactiveProperty<string> Title { get; }
        public ReactiveProperty<int> Width { get; }
        public ReactiveProperty<int> Height { get; }
        public ReactiveProperty<int> Left { get; }
        public ReactiveProperty<int> Top { get; }
        public ReadOnlyReactiveProperty<bool> IsViewActive { get; }
        public EditViewShareDocumentHolder ShareDocumentHolder { get; }
        public EditTagInputViewModel EditTagInputViewModel { get; }
        public EditSettingViewModel EditSettingViewModel { get; }
        public EditAnimationListViewModel EditAnimationListViewModel { get; }
        public EditBookmarkViewModel EditBookmarkViewModel { get; }
        public TranslationViewModel TranslationViewModel { get; }
        /// <summary>
        /// Unity fills this property after the constructor finishes, so it is still null while
        /// either constructor runs.
        /// </summary>
        [Dependency] public EditTextBoxListViewModel EditTextBoxListViewModel { get; set; }
        public ReadOnlyReactiveProperty<bool> Enable { get; }
        public ReadOnlyReactiveProperty<TagList> TagList { get; }
        public ReactiveProperty<bool> EnableAutoSelect { get; }
        public ReadOnlyReactiveProperty<System.Drawing.Font> SelectedFont { get; }
        public ReadOnlyReactiveProperty<Color> SelectedColor { get; }
        public ReadOnlyReactiveProperty<Color> ReadingColor { get; }
        public ReadOnlyReactiveProperty<IHighlightingDefinition> Highlighting { get; }
        public ReactiveProperty<StringSegment> CaretText { get; }
        public ReactiveProperty<StringSegment> SelectionText { get; }
        public ReactiveProperty<bool> IsSelecting { get; }
        public ReactiveProperty<bool> ShowTag { get; }
        public ReactiveProperty<bool> ShowTranslate { get; }
        public ReactiveProperty<bool> ShowSettings { get; }
        public ReactiveProperty<bool> ShowAnimeList { get; }
        public ReactiveProperty<bool> ShowMediaList { get; }
        public ReadOnlyReactiveProperty<bool> ShowPlay { get; }
        public ReadOnlyReactiveProperty<bool> ShowStop { get; }
        public ReadOnlyReactiveProperty<StringSegment> ReadingPosition { get; }
        public ReactiveProperty<GridLength> EditToolHeight { get; }
        public ReactiveCommand PlayFrom { get; }
        public ReactiveCommand PlaySelection { get; }
        public ReactiveCommand RegisterSelection { get; }
        public ReactiveCollection<MenuItemSource> ContextMenuSource { get; }
        public ReactiveCommand Play { get; }
        public ReactiveCommand Stop { get; }
        public ReactiveCommand Save { get; }
        public void Dispose() => d.Dispose();

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Starts playback of the whole note without awaiting it, so the command handler returns at
        /// once while the note plays.
        /// </summary>
        private void OnPlay()
        {
            _noteEditService.PlayNote().FireAndForget();
        }

        /// <summary>
        /// Playback starts at the segment last pushed into CaretText by the view; the value is read
        /// at the moment the command fires.
        /// </summary>
        private void OnPlayFrom()
        {
            _noteEditService.PlayNoteFrom(CaretText.Value).FireAndForget();
        }

        /// <summary>
        /// Plays only the current selection segment. The command can fire only when cv allows it,
        /// that is, while text is selected and nothing is playing.
        /// </summary>
        private void OnPlaySelection()
        {
            _noteEditService.PlayNoteSelection(SelectionText.Value).FireAndForget();
        }

        /// <summary>
        /// Passes the current selection to the edit service synchronously. The command is enabled
        /// only while IsSelecting is true.
        /// </summary>
        private void OnRegisterSelection()
        {
            _noteEditService.RegisterSelection(SelectionText.Value);
        }

        /// <summary>
        /// Holds the exclusive work lock under a named process for the whole synchronous save, so
        /// IsViewActive drops while it runs. The using blocks release the lock before disposing the
        /// token source. Any exception from Save is logged and shown in an error dialog, with the
        /// exception text as details, and is not rethrown. The command handler therefore completes
        /// normally even when the file cannot be written.
        /// </summary>
        private void OnSave()
        {
            const string name = "スライドノート保存";

            using (var source = new CancellationTokenSource())
            using (_exclusiveWorkLock.StartProcess(name, source))
            {
                try
                {
                    _noteEditService.Save();
                }
                catch (Exception e)
                {
                    _logger.Error(e);
                    GeneralTaskDialogService.ShowError("スライドノート保存失敗",
                        "スライドノートの保存に失敗しました。",
                        "スライドノートの内容を保存することができませんでした。\r\n" 
                        + "編集対象のPPTXファイルを別のアプリケーションが読み込んでいないか、\r\n"
                        + "または、編集対象のPPTXファイルに書き込み権限が付与されているか確認してください。", e.ToString());
                }
            }
        }

        /// <summary>
        /// Builds a two-level menu with one parent per input tag, labelled with its
        /// ComboItemString, and one child per tag value, labelled with its Display text. For
        /// example, a tag with three values yields one parent holding three children. Each child
        /// gets its own command. When executed with an integer parameter, that command raises an
        /// edit message carrying the tag, the value, that parameter and InputMethod.Replace.
        /// </summary>
        private ReactiveCollection<MenuItemSource> CreateContextMenu(TagList tagList)
        {
            var collection = new ReactiveCollection<MenuItemSource>();
            foreach (var inputTag in tagList.GetInputTags())
            {
                var secondCollection = new ReactiveCollection<MenuItemSource>();
                foreach (var inputTagValue in inputTag.Values)
                {
                    // The command is added to d so it is disposed with the view model; its handler
                    // captures the loop's inputTag and inputTagValue.
                    var cmd = new ReactiveCommand<int>().AddTo(d);
                    cmd.Subscribe(context => EditMessageService.Raise(inputTag, inputTagValue, context, InputMethod.Replace));
                    var secItem = new MenuItemSource(inputTagValue.Display, cmd, CommandParameterType.None);
                    secondCollection.Add(secItem);
                }

                var item = new MenuItemSource(inputTag.ComboItemString, secondCollection);
                collection.Add(item);
            }

            return collection;
        }
    }
}
