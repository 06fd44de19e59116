/*
 * Backs the note-editing pane. It turns edit settings, window settings, slide selection, playback
 * state and the note edit service into reactive properties and commands for the view to bind.
 * Playback state decides which of play or stop is shown and whether the play commands can run.
 * Command handlers hand the caret or selection segment to NoteEditService. Save runs under the
 * exclusive work lock and reports failures in a dialog. Every property, subscription and menu
 * command created with AddTo is collected in one CompositeDisposable and released together by
 * Dispose.
 */
using ICSharpCode.AvalonEdit.Highlighting;
using Microsoft.Xaml.Behaviors;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Reactive.Bindings.Interactivity;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Edit;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.Properties;
using System;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using NLog;
using Microsoft.Win32;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Tags;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    /// <summary>
    /// Raises PropertyChanged only through OnPropertyChanged; the bindable state is exposed as
    /// ReactiveProperty instances, which raise their own change notifications.
    /// </summary>
    class EditViewModel : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Every AddTo(d) registers here, including the per-item commands built in
        /// CreateContextMenu, so a single Dispose tears down all of them.
        /// </summary>
        private readonly CompositeDisposable d = new CompositeDisposable();

        private readonly EditSettings _editSettings;
        private readonly ILogger _logger;
        private readonly NoteEditService _noteEditService;
        private readonly WindowSettings _windowSettings;
        private readonly ExclusiveWorkLock _exclusiveWorkLock;
        private readonly ProgressModel _progressModel;
        private readonly SlideSelectionService _slideSelectionService;
        private readonly TagList _tagList;

        /// <summary>
        /// Parameterless constructor with fixed values: a 300-pixel tool height, the message-box
        /// font, white text, yellow reading color, null highlighting, play shown and stop hidden.
        /// Enable, the text properties and all commands stay null on this path.
        /// </summary>
        public EditViewModel()
        {
            EditToolHeight = new ReactiveProperty<GridLength>(new GridLength(300)).AddTo(d);
            // Observable.Empty never emits, so each of these properties keeps its initial value
            // for its whole life.
            SelectedFont = Observable.Empty<Font>().ToReadOnlyReactiveProperty(System.Drawing.SystemFonts.MessageBoxFont).AddTo(d);
            SelectedColor = Observable.Empty<System.Windows.Media.Color>().ToReadOnlyReactiveProperty(System.Windows.Media.Colors.White)
                .AddTo(d);
            ReadingColor = Observable.Empty<System.Windows.Media.Color>().ToReadOnlyReactiveProperty(System.Windows.Media.Colors.Yellow)
                .AddTo(d);
            Highlighting = Observable.Return<IHighlightingDefinition>(null).ToReadOnlyReactiveProperty();

            ShowPlay = Observable.Return(true).ToReadOnlyReactiveProperty().AddTo(d);
            ShowStop = Observable.Return(false).ToReadOnlyReactiveProperty().AddTo(d);

            EditTagInputViewModel = new EditTagInputViewModel();
            EditSettingViewModel = new EditSettingViewModel();
            EditAnimationListViewModel = new EditAnimationListViewModel();
            EditBookmarkViewModel = new EditBookmarkViewModel();

            TranslationViewModel = new TranslationViewModel();
        }

        /// <summary>
        /// Unity builds the view model through this constructor. EditTextBoxListViewModel is filled
        /// in afterwards by property injection, so it is not yet set while this constructor runs.
        /// </summary>
        [InjectionConstructor]
        public EditViewModel(
            EditViewShareDocumentHolder shareDocumentHolder,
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
            ProgressModel progressModel,
            ILogger logger)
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
            _logger = logger;

            // Two-way link: a change on either side updates the other. A stored height of 250
            // becomes GridLength(250) in pixels, and a splitter drag writes GridLength.Value back
            // to the window settings. Inside the converter, d is the double height; the trailing
            // AddTo(d) refers to the field.
            EditToolHeight = _windowSettings.ToReactivePropertyAsSynchronized(
                    x => x.EditToolHeight,
                    d => new GridLength(d),
                    l => l.Value)
                .AddTo(d);

            // Editing is enabled only while the slide selection service reports at least one
            // slide.
            Enable = _slideSelectionService.AnySlides
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            ReadingPosition = noteEditService.ReadingPosition
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            TagList = Observable.Return(_tagList)
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            // Synchronized both ways, so toggling auto-select in the view writes straight into the
            // edit settings.
            EnableAutoSelect = _editSettings
                .ToReactivePropertyAsSynchronized(x => x.NoteEditAutoSelect)
                .AddTo(d);

            // The true argument makes ObserveProperty emit the current value at once, so the font,
            // colors and highlighting start from the stored settings instead of defaults.
            SelectedFont = _editSettings
                .ObserveProperty(x => x.NoteEditFont, true)
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            SelectedColor = _editSettings
                .ObserveProperty(x => x.NoteEditFontColor, true)
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            ReadingColor = _editSettings
                .ObserveProperty(x => x.NoteEditReadingColor, true)
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            // Each change of the tag color builds a new HighlightingDefinition from the tag list
            // and that color, replacing the previous definition wholesale.
            Highlighting = _editSettings
                .ObserveProperty(x => x.NoteEditFontTagColor, true)
                .Select(x => new HighlightingDefinition(tagList, x))
                .ToReadOnlyReactiveProperty<IHighlightingDefinition>()
                .AddTo(d);

            // Nothing in this class writes CaretText, SelectionText or IsSelecting. The handlers
            // below read whatever value the bound view last put there.
            CaretText = new ReactiveProperty<StringSegment>().AddTo(d);
            SelectionText = new ReactiveProperty<StringSegment>().AddTo(d);
            IsSelecting = new ReactiveProperty<bool>(false).AddTo(d);
            ShowTag = new ReactiveProperty<bool>().AddTo(d);
            ShowTranslate = new ReactiveProperty<bool>().AddTo(d);
            ShowSettings = new ReactiveProperty<bool>().AddTo(d);
            ShowAnimeList = new ReactiveProperty<bool>().AddTo(d);
            ShowMediaList = new ReactiveProperty<bool>().AddTo(d);
            // ShowPlay is the inverse of NotePlaying and starts at true, so play is offered before
            // the playback service emits anything. ShowStop has no explicit initial value and
            // holds the bool default, false, until then.
            ShowPlay = noteEditService.PlaybackService.NotePlaying
                .Select(x => !x)
                .ToReadOnlyReactiveProperty(true)
                .AddTo(d);
            ShowStop = noteEditService.PlaybackService.NotePlaying
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            // True only when play is shown and text is selected. While a note is playing, ShowPlay
            // is false, so selection playback is disabled even with a selection.
            var canPlaySelection = new IObservable<bool>[]
                {
                    ShowPlay,
                    IsSelecting
                }
                .CombineLatestValuesAreAllTrue()
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            // ToReactiveCommand ties each command's CanExecute to its source. Play and PlayFrom
            // share ShowPlay and switch off together during playback. Save is enabled only while
            // the service reports unsaved text changes. RegisterSelection follows IsSelecting.
            Play = ShowPlay.ToReactiveCommand().AddTo(d);
            Stop = ShowStop.ToReactiveCommand().AddTo(d);
            Save = noteEditService.IsTextChanged.ToReactiveCommand().AddTo(d);
            PlayFrom = ShowPlay.ToReactiveCommand().AddTo(d);
            PlaySelection = canPlaySelection.ToReactiveCommand().AddTo(d);
            RegisterSelection = IsSelecting.ToReactiveCommand().AddTo(d);

            // Stop calls CancelNotePlay on the playback service directly. The other commands go
            // through the private handlers, which read the current caret or selection value at
            // execution time.
            Play.Subscribe(OnPlay).AddTo(d);
            Stop.Subscribe(noteEditService.PlaybackService.CancelNotePlay).AddTo(d);
            Save.Subscribe(OnSave).AddTo(d);
            PlayFrom.Subscribe(OnPlayFrom).AddTo(d);
            PlaySelection.Subscribe(OnPlaySelection).AddTo(d);
            RegisterSelection.Subscribe(OnRegisterSelection).AddTo(d);

            // The tag menu is built once here from the tags the list returns now. This class does
            // not re-read the tag list afterwards.
            ContextMenuSource = CreateContextMenu(tagList);
        }

        /// <summary>
        /// Shared document holder for the edit view, passed in by the container and exposed to the
        /// view as is.
        /// </summary>
        public EditViewShareDocumentHolder ShareDocumentHolder { get; }

        /// <summary>
        /// Child view models for the tag input, settings, animation list and bookmark panels. The
        /// injected constructor takes them from the container; the parameterless one creates new
        /// instances.
        /// </summary>
        public EditTagInputViewModel EditTagInputViewModel { get; }
        public EditSettingViewModel EditSettingViewModel { get; }
        public EditAnimationListViewModel EditAnimationListViewModel { get; }
        public EditBookmarkViewModel EditBookmarkViewModel { get; }
        public TranslationViewModel TranslationViewModel { get; }

        /// <summary>本文編集テキストボックス一覧ビューモデル</summary>
        [Dependency]
        public EditTextBoxListViewModel EditTextBoxListViewModel { get; set; }

        /// <summary>本文編集ができるか</summary>
        public ReadOnlyReactiveProperty<bool> Enable { get; }

        /// <summary>入力タグ一覧</summary>
        public ReadOnlyReactiveProperty<TagList> TagList { get; }

        /// <summary>フォーカスを与えたときの自動選択有無</summary>
        public ReactiveProperty<bool> EnableAutoSelect { get; }

        /// <summary>本文のフォント</summary>
        public ReadOnlyReactiveProperty<Font> SelectedFont { get; }

        /// <summary>本文の文字色</summary>
        public ReadOnlyReactiveProperty<System.Windows.Media.Color> SelectedColor { get; }

        /// <summary>本文の読み上げ中文字色</summary>
        public ReadOnlyReactiveProperty<System.Windows.Media.Color> ReadingColor { get; }

        /// <summary>本文のハイライト</summary>
        public ReadOnlyReactiveProperty<IHighlightingDefinition> Highlighting { get; }

        /// <summary>入力テキストボックスのキャレット直近の文字列</summary>
        public ReactiveProperty<StringSegment> CaretText { get; }

        /// <summary>入力テキストボックスの選択中の文字列</summary>
        public ReactiveProperty<StringSegment> SelectionText { get; }

        /// <summary>本文で選択しているか</summary>
        public ReactiveProperty<bool> IsSelecting { get; }

        /// <summary>入力ツールのタグ挿入ボタン表示オブジェクト</summary>
        public ReactiveProperty<bool> ShowTag { get; }
        /// <summary>入力ツールの翻訳パネル表示オブジェクト</summary>
        public ReactiveProperty<bool> ShowTranslate { get; }
        /// <summary>入力ツールの設定表示オブジェクト</summary>
        public ReactiveProperty<bool> ShowSettings { get; }
        /// <summary>入力ツールのアニメ一覧表示オブジェクト</summary>
        public ReactiveProperty<bool> ShowAnimeList { get; }
        /// <summary>入力ツールのメディア一覧表示オブジェクト</summary>
        public ReactiveProperty<bool> ShowMediaList { get; }
        /// <summary>本文再生ボタン表示オブジェクト</summary>
        public ReadOnlyReactiveProperty<bool> ShowPlay { get; }
        /// <summary>本文再生中止ボタン表示オブジェクト</summary>
        public ReadOnlyReactiveProperty<bool> ShowStop { get; }
        /// <summary>読み上げ位置</summary>
        public ReadOnlyReactiveProperty<StringSegment> ReadingPosition { get; }

        /// <summary>入力ツールの高さ</summary>
        public ReactiveProperty<GridLength> EditToolHeight { get; }

        /// <summary>キャレット直近から読み上げ</summary>
        public ReactiveCommand PlayFrom { get; }
        /// <summary>選択文字列から読み上げ</summary>
        public ReactiveCommand PlaySelection { get; }
        /// <summary>選択をあとで追加から登録</summary>
        public ReactiveCommand RegisterSelection { get; }

        /// <summary>本文で使用できるタグ入力ボタンのソース</summary>
        public ReactiveCollection<MenuItemSource> ContextMenuSource { get; }

        /// <summary>再生</summary>
        public ReactiveCommand Play { get; }
        /// <summary>中止</summary>
        public ReactiveCommand Stop { get; }
        /// <summary>保存</summary>
        public ReactiveCommand Save { get; }

        /// <summary>
        /// Disposing d also disposes the menu item commands, so the context menu stops working
        /// after this.
        /// </summary>
        public void Dispose()
        {
            d.Dispose();
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling member's name when no name is given.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        private void OnPlay()
        {
            // The returned task goes to FireAndForget instead of being awaited, so the command
            // handler returns without waiting for playback to finish.
            _noteEditService.PlayNote().FireAndForget();
        }

        private void OnPlayFrom()
        {
            // Passes the segment near the caret as it stands when the command fires. Moving the
            // caret later does not change a playback that has already started.
            _noteEditService.PlayNoteFrom(CaretText.Value).FireAndForget();
        }

        private void OnPlaySelection()
        {
            // Playback of the selected segment. It can only be reached while text is selected and
            // nothing is playing, because of canPlaySelection.
            _noteEditService.PlayNoteSelection(SelectionText.Value).FireAndForget();
        }

        private void OnRegisterSelection()
        {
            // Unlike the play handlers, this call is synchronous and its result is not used.
            _noteEditService.RegisterSelection(SelectionText.Value);
        }

        private void OnSave()
        {
            // The process name labels the exclusive work taken for the duration of the save.
            var processName = "スライドノート保存";
            // The nested usings dispose in reverse order. The work lock handle is released first,
            // after Save or the error dialog has finished, and then the cancellation source.
            using (var cancellation = new CancellationTokenSource())
            using (_exclusiveWorkLock.StartProcess(processName, cancellation))
            {
                // Exceptions are logged and shown but not rethrown, so a failed save leaves the
                // command subscribed and usable for another attempt.
                try
                {
                    _noteEditService.Save();
                }
                catch (Exception e)
                {
                    _logger.Error(e);
                    // The full exception text is passed as the dialog's detail. The message asks
                    // the user to check that the PPTX is not open elsewhere and can be written.
                    GeneralTaskDialogService.ShowError(
                        "スライドノート保存失敗",
                        "スライドノートの保存に失敗しました。",
                        "スライドノートの内容を保存することができませんでした。\r\n" +
                        "編集対象のPPTXファイルを別のアプリケーションが読み込んでいないか、\r\n" +
                        "または、編集対象のPPTXファイルに書き込み権限が付与されているか確認してください。",
                        e.ToString());
                }
            }
        }

        /// <summary>
        /// Builds a two-level menu: one parent entry per input tag, labelled with its combo item
        /// string, holding one child entry per tag value, labelled with the value's display text.
        /// </summary>
        private ReactiveCollection<MenuItemSource> CreateContextMenu(TagList tagList)
        {
            var items = new ReactiveCollection<MenuItemSource>();

            foreach (var inputTag in tagList.GetInputTags())
            {
                var tagItemCollection = new ReactiveCollection<MenuItemSource>();

                foreach (var inputTagValue in inputTag.Values)
                {
                    // Each value gets its own int-parameter command, added to d so Dispose
                    // releases it.
                    var command = new ReactiveCommand<int>().AddTo(d);
                    // The lambda captures this iteration's inputTag and inputTagValue, so each
                    // menu entry raises its own tag and value pair. The int parameter is forwarded
                    // as the context, with input method Replace.
                    command.Subscribe(context =>
                    {
                        EditMessageService.Raise(inputTag, inputTagValue, context, Behavior.InputMethod.Replace);
                    });

                    var mi = new MenuItemSource(
                        inputTagValue.Display,
                        command,
                        CommandParameterType.None);

                    tagItemCollection.Add(mi);
                }

                var menu = new MenuItemSource(
                    inputTag.ComboItemString,
                    tagItemCollection);

                // A tag that has no values still gets a parent entry, with an empty submenu.
                items.Add(menu);
            }

            return items;
        }
    }
}
