/*
 * Exposes four appendix-tool commands to a view: opening the older video tool, translating a file,
 * stripping tags from the slide notes of a PPTX copy, and opening a BGM mixing dialog. The
 * injected constructor wires each command to its handler and ties its enablement to reactive
 * state, while the parameterless constructor builds the same properties without services or
 * handlers. The translation and tag-removal jobs hold the shared exclusive work lock and register
 * a progress object with the shared progress model while they run, then report failure or
 * cancellation through an auto-closing dialog. Subscriptions and properties go into one
 * CompositeDisposable that Dispose releases.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DocumentFormat.OpenXml.Presentation;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Core.Voice;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.PPTX;
using Cydevex.RealNarrators.PPTX.Reader;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Tags;
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.TranslationSaving;
using Cydevex.RealNarrators.ViewModels.Dialogs;
using Cydevex.RealNarrators.Views;
using Unity;
using TagList = Cydevex.RealNarrators.Tags.TagList;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    /// <summary>
    /// 付属ツールの表示を担当するクラス
    /// </summary>
    internal class AppendixToolViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// ロガー
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// PowerPointアプリケーション
        /// </summary>
        private readonly PptApplication _pptApplication;

        /// <summary>
        /// タグ一覧
        /// </summary>
        private readonly TagList _tagList;

        /// <summary>
        /// 付属ツールの画面サービス
        /// </summary>
        private readonly AppendixToolViewService _appendixToolViewService;

        /// <summary>
        /// 翻訳言語
        /// </summary>
        private readonly ITranslationLanguages _translationLanguages;

        /// <summary>
        /// 翻訳保存サービス
        /// </summary>
        private readonly TranslationSavingService _translationSavingService;

        /// <summary>
        /// 排他処理
        /// </summary>
        private readonly ExclusiveWorkLock _exclusiveWorkLock;

        /// <summary>
        /// 処理の進捗情報
        /// </summary>
        private readonly ProgressModel _progressModel;

        /// <summary>
        /// 複数のIDisposableを１つに纏めて破棄を行えるようにする
        /// </summary>
        private readonly CompositeDisposable d = new CompositeDisposable();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pptApplication"></param>
        /// <param name="tagList"></param>
        /// <param name="appendixToolViewService"></param>
        /// <param name="translationLanguages"></param>
        /// <param name="translationSavingService"></param>
        /// <param name="exclusiveWorkLock"></param>
        /// <param name="progressModel"></param>
        [InjectionConstructor]
        public AppendixToolViewModel(
            PptApplication pptApplication, 
            TagList tagList,
            AppendixToolViewService appendixToolViewService,
            ITranslationLanguages translationLanguages, 
            TranslationSavingService translationSavingService, 
            ExclusiveWorkLock exclusiveWorkLock,
            ProgressModel progressModel
            )
        {
            _logger = LogManager.GetCurrentClassLogger();
            _pptApplication = pptApplication;
            _tagList = tagList;
            _appendixToolViewService = appendixToolViewService;
            _translationLanguages = translationLanguages;
            _translationSavingService = translationSavingService;

            _exclusiveWorkLock = exclusiveWorkLock;
            _progressModel = progressModel;

            // Starts true; the caption and the command's can-execute state both derive from it, so
            // setting it false both disables the button and swaps its caption.
            VideoCombineEnabled = new ReactiveProperty<bool>(true).AddTo(d);
            OpenVideoCombineLabel = VideoCombineEnabled
                .Select(x =>
                    x ? Resources.AppendixToolView_ButtonOpenVideoCombineContentEnable
                      : Resources.AppendixToolView_ButtonOpenVideoCombineContentDisable)
                .ToReactiveProperty().AddTo(d);
            // ToReactiveCommand makes the command executable only while VideoCombineEnabled is
            // true.
            OpenVideoCombine = VideoCombineEnabled.ToReactiveCommand().AddTo(d);
            OpenVideoCombine.Subscribe(OpenVideoJoiner).AddTo(d);

            // Follows the Available property of the translation languages through property-change
            // notification, so the button state changes whenever availability changes.
            TranslateFileEnabled = _translationLanguages.ObserveProperty(x => x.Available)
                .ToReactiveProperty().AddTo(d);
            TranslateFileLabel = TranslateFileEnabled
                .Select(x => x ? "ファイルを翻訳する" : "非対応")
                .ToReactiveProperty().AddTo(d);

            // The command can execute only while translation is available and the saving service
            // is not busy; the busy flag is inverted so both sources must be true at once.
            TranslateFile = new[] { TranslateFileEnabled, _translationSavingService.BusyNotifier.Select(x => !x) }
                .CombineLatestValuesAreAllTrue()
                .ToReactiveCommand().AddTo(d);
            TranslateFile.Subscribe(OnTranslateFile).AddTo(d);

            // DeleteFileTag and MixBgm get no can-execute source, so nothing here ever disables
            // them.
            DeleteFileTag = new ReactiveCommand().AddTo(d);
            DeleteFileTag.Subscribe(OnDeleteFileTag).AddTo(d);

            MixBgm = new ReactiveCommand().AddTo(d);
            MixBgm.Subscribe(OnMixBgm).AddTo(d);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AppendixToolViewModel()
        {
            // Builds the bindable members without any service; the commands are created but never
            // subscribed, so executing them does nothing.
            VideoCombineEnabled = new ReactiveProperty<bool>(true).AddTo(d);
            OpenVideoCombineLabel = new ReactiveProperty<string>(Resources.AppendixToolView_ButtonOpenVideoCombineContentEnable);
            OpenVideoCombine = new ReactiveCommand().AddTo(d);

            TranslateFileEnabled = new ReactiveProperty<bool>(true).AddTo(d);
            TranslateFileLabel = TranslateFileEnabled
                .Select(x => x ? "ファイルを翻訳する" : "非対応")
                .ToReactiveProperty().AddTo(d);
            TranslateFile = TranslateFileEnabled.ToReactiveCommand().AddTo(d);

            DeleteFileTag = new ReactiveCommand().AddTo(d);

            MixBgm = new ReactiveCommand().AddTo(d);
        }

        /// <summary>
        /// 前の動画化ツールの編集が有効化どうかを示す値
        /// </summary>
        public ReactiveProperty<bool> VideoCombineEnabled { get; }
        /// <summary>
        /// 前の動画化ツールボタンのCaption
        /// </summary>
        public ReactiveProperty<string> OpenVideoCombineLabel { get; }

        /// <summary>
        /// 前の動画化ツールを起動するコマンド
        /// </summary>
        public ReactiveCommand OpenVideoCombine { get; }

        /// <summary>
        /// ファイル翻訳機能が有効化どうかを示す値
        /// </summary>
        public ReactiveProperty<bool> TranslateFileEnabled { get; }
        /// <summary>
        /// ファイル翻訳のテキスト表示
        /// </summary>
        public ReactiveProperty<string> TranslateFileLabel { get; }

        /// <summary>
        /// ファイル翻訳機能を実行するコマンド
        /// </summary>
        public ReactiveCommand TranslateFile { get; }
        /// <summary>
        /// ファイルタグを削除するコマンド
        /// </summary>
        public ReactiveCommand DeleteFileTag { get; }
        /// <summary>
        /// BGM をミックスするコマンド
        /// </summary>
        public ReactiveCommand MixBgm { get; }

        /// <summary>
        /// Releases every subscription and reactive property that was added to d.
        /// </summary>
        public void Dispose()
        {
            d.Dispose();
        }

        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティが変更されたことを通知します。
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// [前の動画化ツール] をクリックしたときの処理
        /// </summary>
        private async void OpenVideoJoiner()
            => await _appendixToolViewService.OpenVideoJoiner().ConfigureAwait(false);

        /// <summary>
        /// [ファイル翻訳] をクリックしたときの処理
        /// </summary>
        private async void OnTranslateFile()
        {
            // 保存先の情報を入力させる

            var toSaveInfo = await TranslationSaveDialogService.Select()
                .ConfigureAwait(false);
            // A null selection ends the handler before the lock is taken or any progress is
            // registered.
            if (toSaveInfo == null)
                return;

            var description = "ファイル翻訳";
            // The same token source is given to the lock and its token to Save; the usings release
            // the progress first, then the lock, then the source, in reverse order of creation.
            using (var cancel = new CancellationTokenSource())
            using (_exclusiveWorkLock.StartProcess(description, cancel))
            using (var p = new RnProgress())
            {
                _progressModel.Register(p);

                // This await has no ConfigureAwait(false), so the result dialogs start from the
                // captured context.
                var result = await _translationSavingService.Save(toSaveInfo, p, cancel.Token);
                // A result outside these three cases shows no message.
                switch (result)
                {
                    case TranslationSaveResult.Success:
                        // The success message includes the output path; all three messages pass
                        // the same auto-close argument of 10.
                        await AutoCloseDialogService.Show($"{description}が終了しました。\r\n{toSaveInfo.OutputFile}", 10).ConfigureAwait(false);
                        break;
                    case TranslationSaveResult.Cancel:
                        await AutoCloseDialogService.Show($"{description}がキャンセルされました。", 10).ConfigureAwait(false);
                        break;
                    case TranslationSaveResult.Error:
                        await AutoCloseDialogService.Show($"{description}中にエラーが発生しました。", 10).ConfigureAwait(false);
                        break;
                }
            }
        }

        /// <summary>
        /// [ファイルタグ削除] をクリックしたときの処理
        /// </summary>
        private async void OnDeleteFileTag()
        {
            // Used as the process description handed to the exclusive work lock.
            const string application = "タグを削除したPPTXファイルを保存しています。";

            // 変更元ファイルを選択させる
            var pickedFile = await CommonOpenFileDialogBuilder
                .CreateSelectSingleFile()
                .AddExtension(PptxDocumentType.Name, PptxDocumentType.FilterPart)
                .SelectFile()
                .ConfigureAwait(false);
            // An empty or whitespace path ends the handler before any file is touched.
            if (pickedFile.IsNullOrWhiteSpace()) return;

            // 保存先のファイル名を指定させる
            var defaultFile = pickedFile
                .AsFileInfo()
                .GetAppendSuffix("-タグ削除")
                .EnsureNotExists();
            var outputFilePath = await CommonSaveFileDialogBuilder.CreateDefault()
                .AddExtension(PptxDocumentType.Name, PptxDocumentType.FilterPart)
                .AddInitialDirectory(defaultFile.DirectoryName)
                .AddDefaultFileName(defaultFile.Name)
                .SaveFile()
                .ConfigureAwait(false);
            if (outputFilePath.IsNullOrWhiteSpace()) return;

            // 保存しているダイアログを表示して処理開始
            using (var cancel = new CancellationTokenSource())
            using (_exclusiveWorkLock.StartProcess(application, cancel))
            using (var progress = new RnProgress())
            {
                _progressModel.Register(progress);

                // Registers three progress slots with the weights 1, 10 and 1 for copy, tag
                // removal and save; the removal slot is resized later once the slide count is
                // known.
                var slotHelper = new ProgressDataHelper()
                    .Append(1, out var copySlot)
                    .Append(10, out var removeTagsSlot)
                    .Append(1, out var saveSlot);
                // Tracks whether this run created the output, so the catch block deletes only a
                // file this handler copied; if File.Copy itself throws, the destination is left
                // untouched.
                var copied = false;

                try
                {
                    // コピーしてから処理した方が処理時間は短い
                    progress.FixProgress(slotHelper.Advance(copySlot))
                        .Report(0, "ファイルコピー");
                    // Overwrite is true because the chosen destination may already exist; all
                    // edits then work on the copy, so the picked file itself is never changed.
                    File.Copy(pickedFile, outputFilePath, true);
                    copied = true;
                    // Cancellation is checked after the copy and before each slide; a cancel
                    // requested during the final save is not checked here.
                    cancel.Token.ThrowIfCancellationRequested();

                    // If the output is missing after the copy, the handler ends with no message; a
                    // successful run also shows none.
                    if (outputFilePath.HasContent() && File.Exists(outputFilePath))
                    {
                        _pptApplication.EnsureClose(outputFilePath);
                        using (var doc = PptxEditor.OpenWrite(outputFilePath))
                        {
                            // The IDs are materialized into a list so the count is known for
                            // ResizeSlot before the loop starts.
                            var ids = doc.GetSlideIds().ToList();
                            slotHelper.ResizeSlot(removeTagsSlot, ids.Count);
                            // The index is zero-based, so the first slide is reported as スライド1.
                            foreach (var (slideId, index) in ids.Select((a, i) => (a, i)))
                            {
                                progress.FixProgress(slotHelper.Advance(removeTagsSlot))
                                    .Report(0, $"スライド{index + 1}タグ削除");
                                cancel.Token.ThrowIfCancellationRequested();

                                // メモを取得して、その内容からタグを削除して、保存する。

                                var note = Pptx.GetSlideNote(doc, slideId.Id.Value);
                                var newNote = _tagList.DeleteAllTags(note.Note);
                                PptxEditor.EditNote(doc, slideId.Id.Value, newNote);
                            }

                            progress.FixProgress(slotHelper.Advance(saveSlot))
                                .Report(0, "保存");
                            // Saved once after all slides; an exception before this point sends
                            // control to the catch, which deletes the copy.
                            doc.Save();
                        }
                    }
                }
                catch (Exception e)
                {
                    // The exception is logged at debug level; the partial copy is removed, and
                    // OperationCanceledException selects the cancellation message instead of the
                    // error message.
                    _logger.Debug(e);
                    // 途中まで処理したファイルは残さない
                    if (copied) File.Delete(outputFilePath);
                    await AutoCloseDialogService.Show(e is OperationCanceledException
                        ? "ファイルタグ削除がキャンセルされました。"
                        : "ファイルタグ削除中にエラーが発生しました。", 10).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// [BGMミックス] をクリックしたときの処理
        /// </summary>
        private async void OnMixBgm()
        {
            // Shows BgmMixView with BgmMixViewModel, parented to the active window; the first
            // callback does nothing and the second disposes the view model it receives, if any.
            await GenericWindowService.ShowDialog<BgmMixView, BgmMixViewModel>(
                    (_,__) =>
                    {
                        
                    },
                    (_, x) => x?.Dispose(),
                    GenericWindowService.ParentWindow.ActiveWindow
                )
                .ConfigureAwait(false);
        }
    }
}
