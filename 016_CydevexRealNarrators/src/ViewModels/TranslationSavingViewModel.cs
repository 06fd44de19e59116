/*
 * Backs a dialog that gathers the settings for saving a translated PowerPoint file: the input and
 * output paths, the source and target languages, and whether shapes are translated. The input path
 * starts from the file currently selected in FileSelectionService. Choosing an input while the
 * output is blank fills the output with a path built from the input by EnsureNotExists. Continue
 * is enabled only while both paths have content and a target language is chosen; it stores a
 * TranslationSavingInfo in Result and asks the window to close, while Cancel sets Result to null
 * and closes. Every reactive property, command and subscription goes into one CompositeDisposable
 * that Dispose releases.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.TranslationSaving;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Unity;

namespace Cydevex.RealNarrators.ViewModels
{
    internal class TranslationSavingViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly ITranslationLanguages _translationLanguages;
        private readonly FileSelectionService _fileSelectionService;
        /// <summary>
        /// Collects every reactive property, command and subscription created in either
        /// constructor, so that Dispose can release them all together.
        /// </summary>
        private readonly CompositeDisposable d = new CompositeDisposable();
        private readonly NLog.ILogger _logger;

        /// <summary>
        /// Both the Continue and Cancel handlers call Request on this after setting Result, so
        /// whoever closes the window can read Result straight away.
        /// </summary>
        public WindowCloseRequester WindowCloseRequester { get; } = new WindowCloseRequester();

        [InjectionConstructor]
        public TranslationSavingViewModel(ITranslationLanguages translationLanguages, FileSelectionService fileSelectionService)
        {
            _translationLanguages = translationLanguages;
            _fileSelectionService = fileSelectionService;
            _logger = NLog.LogManager.GetCurrentClassLogger();

            // Only the source list gets TranslationLanguage.AutoDetect put in front; the target
            // list is the service's list unchanged. ToList fixes the source list at construction
            // time.
            FromLanguages = _translationLanguages.LanguageList.StartWith(TranslationLanguage.AutoDetect).ToList();
            ToLanguages = translationLanguages.LanguageList;

            // Falls back to an empty string when no file is selected, which keeps Continue
            // disabled until an input path is set.
            InputFile = new ReactiveProperty<string>(_fileSelectionService.SelectedFile.Value?.FullPath ?? "").AddTo(d);
            OutputFile = new ReactiveProperty<string>("").AddTo(d);
            SelectedFromLanguage = new ReactiveProperty<TranslationLanguage>(TranslationLanguage.AutoDetect).AddTo(d);
            // Starts with no target language, so the null check in Continue's condition keeps the
            // command disabled until the user picks one.
            SelectedToLanguage = new ReactiveProperty<TranslationLanguage>().AddTo(d);
            TranslateShape = new ReactiveProperty<bool>(false).AddTo(d);
            SelectInput = new ReactiveCommand().AddTo(d);
            SelectOutput = new ReactiveCommand().AddTo(d);
            // CombineLatestValuesAreAllTrue is true only when the latest value of all three
            // streams is true; for example, input "a.pptx", output "" and a chosen target give
            // false.
            Continue = new[]
            {
                InputFile.Select(x => x.HasContent()),
                OutputFile.Select(x => x.HasContent()),
                SelectedToLanguage.Select(x => x != null),
            }.CombineLatestValuesAreAllTrue().ToReactiveCommand().AddTo(d);
            Cancel = new ReactiveCommand().AddTo(d);

            SelectInput.Subscribe(OnSelectInput).AddTo(d);
            SelectOutput.Subscribe(OnSelectOutput).AddTo(d);

            // ReactiveProperty emits its current value on subscribe by default, so a preselected
            // input fills OutputFile as soon as this line runs.
            InputFile.Subscribe(OnInputChanged).AddTo(d);
            Continue.Subscribe(OnContinue).AddTo(d);
            Cancel.Subscribe(OnCancel).AddTo(d);

        }

        /// <summary>
        /// Fills OutputFile only while it is null or whitespace, so an output the user already
        /// chose is never overwritten by a later input change.
        /// </summary>
        private void OnInputChanged(string x)
        {
            if (x.HasContent() && OutputFile.Value.IsNullOrWhiteSpace())
            {
                OutputFile.Value = x.AsFileInfo().EnsureNotExists().FullName;
            }
        }
        /// <summary>
        /// Needs no services, uses two dummy languages and fixed sample paths, and subscribes no
        /// handlers, so its commands have no effect and Result stays null.
        /// </summary>
        public TranslationSavingViewModel()
        {
            _logger = NLog.LogManager.GetCurrentClassLogger();
            var dummyLanguages = new List<TranslationLanguage> { DummyTranslationLanguage.Dummy, DummyTranslationLanguage.DummyEn, };
            FromLanguages = dummyLanguages.StartWith(TranslationLanguage.AutoDetect).ToList();
            ToLanguages = dummyLanguages;

            InputFile = new ReactiveProperty<string>(@"C:\My\Input.pptx").AddTo(d);
            OutputFile = new ReactiveProperty<string>(@"D:\My\Output.pptx").AddTo(d);
            SelectedFromLanguage = new ReactiveProperty<TranslationLanguage>(DummyTranslationLanguage.Dummy).AddTo(d);
            SelectedToLanguage = new ReactiveProperty<TranslationLanguage>(DummyTranslationLanguage.DummyEn).AddTo(d);
            TranslateShape = new ReactiveProperty<bool>(false).AddTo(d);
            SelectInput = new ReactiveCommand().AddTo(d);
            SelectOutput = new ReactiveCommand().AddTo(d);
            Continue = new[]
            {
                InputFile.Select(x => x.HasContent()),
                OutputFile.Select(x => x.HasContent()),
                SelectedToLanguage.Select(x => x != null),
            }.CombineLatestValuesAreAllTrue().ToReactiveCommand().AddTo(d);
            Cancel = new ReactiveCommand().AddTo(d);
        }

        public IReadOnlyList<TranslationLanguage> FromLanguages { get; }
        public IReadOnlyList<TranslationLanguage> ToLanguages { get; }

        public ReactiveProperty<string> InputFile { get; }
        public ReactiveProperty<string> OutputFile { get; }
        public ReactiveProperty<TranslationLanguage> SelectedFromLanguage { get; }
        public ReactiveProperty<TranslationLanguage> SelectedToLanguage { get; }
        public ReactiveProperty<bool> TranslateShape { get; }

        /// <summary>
        /// 入力ファイル選択Command
        /// </summary>
        public ReactiveCommand SelectInput { get; }
        /// <summary>
        /// 出力先選択Command
        /// </summary>
        public ReactiveCommand SelectOutput { get; }

        /// <summary>
        /// 続行Command
        /// </summary>
        public ReactiveCommand Continue { get; }
        /// <summary>
        /// キャンセルCommand
        /// </summary>
        public ReactiveCommand Cancel { get; }

        /// <summary>
        /// Null before either command runs and after Cancel; holds the snapshot only after
        /// Continue.
        /// </summary>
        public TranslationSavingInfo Result { get; private set; }

        public void Dispose()
        {
            d?.Dispose();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Assigns InputFile only when the dialog returns a path, so cancelling keeps the previous
        /// input; the assignment then runs OnInputChanged.
        /// </summary>
        private async void OnSelectInput()
        {
            var files = await CommonOpenFileDialogBuilder.CreateSelectSingleFile().AddExtension("PowerPointファイル", "*.pptx").SelectFile()
                .ConfigureAwait(false);
            if (files != null)
            {
                InputFile.Value = files;
            }
        }

        private async void OnSelectOutput()
        {
            // The default name is the input name without extension, then the target language text,
            // then ".pptx". For example, C:\My\Input.pptx with a language whose ToString is "en"
            // gives "Inputen.pptx". Because InputFile starts as "" rather than null, the
            // "translated pptx" fallback is skipped and an empty input gives only the language and
            // the extension.
            var inputName = Path.GetFileNameWithoutExtension(InputFile.Value ?? "translated pptx");
            var language = SelectedToLanguage.Value?.ToString() ?? "";
            var extension = ".pptx";
            var defaultName = inputName + language + extension;

            var files = await CommonSaveFileDialogBuilder.CreateDefault().AddExtension("PowerPointファイル", "*.pptx").AddDefaultFileName(defaultName).SaveFile()
                .ConfigureAwait(false);
            if (files != null)
            {
                OutputFile.Value = files;
            }
        }

        private void OnContinue()
        {
            // Takes a snapshot of the current values; SelectedFromLanguage may still be
            // AutoDetect.
            Result = new TranslationSavingInfo(InputFile.Value, OutputFile.Value, SelectedFromLanguage.Value, SelectedToLanguage.Value, TranslateShape.Value);
            WindowCloseRequester.Request();
        }

        private void OnCancel()
        {
            Result = null;
            WindowCloseRequester.Request();
        }
    }
}
