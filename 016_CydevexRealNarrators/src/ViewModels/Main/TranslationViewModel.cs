/*
 * Drives a translation panel. Language availability, refresh state and error text are mirrored
 * from the language service into read-only reactive properties. The source, target and
 * intermediate language choices and the two-step flag start from the saved Azure settings, and
 * every later change is written back with Save. Translate can run only when languages are
 * available, the source text is non-blank and a language list exists; it passes the text, the
 * target language and the settings to the translator and puts the result in To. InputTranslation
 * then hands To to EditMessageService along with the command argument, and every property, command
 * and subscription is added to one CompositeDisposable that Dispose releases.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Custom.Translation;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.Translation.Azure;
using Cydevex.RealNarrators.Voices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NLog;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal sealed class TranslationViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly SlideSelectionService _slideSelectionService;
        private readonly AzureSettings _azureSettings;
        private readonly ITranslationLanguages _languages;
        private readonly ITranslator _translator;
        private readonly TranslationDialogService _dialogService;
        private readonly AvailableLanguages _availableLanguages;
        private readonly ILogger _logger;
        /// <summary>
        /// Collects every reactive property, command and subscription created in the constructors,
        /// so one Dispose call detaches them all from the language service and the settings.
        /// </summary>
        private readonly CompositeDisposable d = new CompositeDisposable();

        /// <summary>
        /// Unity picks this constructor over the parameterless one, which wires no services and
        /// only sets fixed values.
        /// </summary>
        [InjectionConstructor]
        public TranslationViewModel(
            SlideSelectionService slideSelectionService,
            AzureSettings azureSettings,
            ITranslationLanguages languages,
            ITranslator translator,
            TranslationDialogService dialogService,
            AvailableLanguages availableLanguages,
            ILogger logger)
        {
            _slideSelectionService = slideSelectionService;
            _azureSettings = azureSettings;
            _languages = languages;
            _translator = translator;
            _dialogService = dialogService;
            _availableLanguages = availableLanguages;
            _logger = logger;

            Available = _languages
                .ObserveProperty(x => x.Available)
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            Refreshing = _languages
                .ObserveProperty(x => x.Refreshing)
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            // True whenever Available is false, so showing the error and showing the normal
            // content depend on a single flag and cannot both be on.
            ShowError = _languages
                .ObserveProperty(x => x.Available)
                .Select(x => !x)
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            Error = _languages
                .ObserveProperty(x => x.Error)
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            // Each new LanguageList is copied into a fresh list with AutoDetect as its first
            // entry; Languages below carries the list unchanged, without that entry.
            FromLanguages = _languages.ObserveProperty(x => x.LanguageList)
                .Select(x => x.StartWith(
                    TranslationLanguage.AutoDetect
                    ).ToList()
                )
                .ToReadOnlyReactiveProperty<IReadOnlyList<TranslationLanguage>>()
                .AddTo(d);

            {
                // Starts at AutoDetect and switches to the list entry whose Is accepts the saved
                // FromLanguageCode; if LanguageList is null or nothing matches, AutoDetect stays.
                // The choice is made once here and is not recomputed when the list changes later.
                var initial = TranslationLanguage.AutoDetect;
                var code = _languages?.LanguageList?.FirstOrDefault(x => x.Is(_azureSettings.FromLanguageCode));
                if (code != null)
                {
                    initial = code;
                }

                SelectedFromLanguage = new ReactiveProperty<TranslationLanguage?>(initial).AddTo(d);

                // Skip(1) drops the value a ReactiveProperty replays on subscription, so
                // constructing the view model does not write and save the settings; only later
                // changes are persisted. Choosing AutoDetect stores whatever its Code is.
                SelectedFromLanguage
                    .Skip(1)
                    .Subscribe(x =>
                    {
                        _azureSettings.FromLanguageCode = x?.Code;
                        _azureSettings.Save();
                    })
                    .AddTo(d);
            }

            Languages = _languages.ObserveProperty(x => x.LanguageList)
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            {
                // Defaults to the first entry of the current target list (null if that list is
                // null or empty), then prefers an entry matching SelectedToLanguageCode.
                var initial = Languages.Value?.FirstOrDefault();
                var code = _languages?.LanguageList?.FirstOrDefault(x => x.Is(_azureSettings.SelectedToLanguageCode));
                if (code != null)
                {
                    initial = code;
                }

                SelectedLanguage = new ReactiveProperty<TranslationLanguage?>(initial).AddTo(d);

                SelectedLanguage
                    .Skip(1)
                    .Subscribe(x =>
                    {
                        _azureSettings.SelectedToLanguageCode = x?.Code;
                        _azureSettings.Save();
                    })
                    .AddTo(d);
            }

            {
                // Defaults to the entry accepting "en", then prefers MidLanguageCode; if neither
                // matches, the intermediate language starts as null.
                var initial = _languages?.LanguageList?.FirstOrDefault(x => x.Is("en"));
                var code = _languages?.LanguageList?.FirstOrDefault(x => x.Is(_azureSettings.MidLanguageCode));
                if (code != null)
                {
                    initial = code;
                }

                SelectedMidLanguage = new ReactiveProperty<TranslationLanguage?>(initial).AddTo(d);

                SelectedMidLanguage
                    .Skip(1)
                    .Subscribe(x =>
                    {
                        _azureSettings.MidLanguageCode = x?.Code;
                        _azureSettings.Save();
                    })
                    .AddTo(d);
            }

            EnableTwoStepTranslation = new ReactiveProperty<bool>(_azureSettings.TwoStepTranslation).AddTo(d);
            // There is no Skip here, so the subscription receives the current value at once and
            // saves the settings one time during construction, then again on every toggle.
            EnableTwoStepTranslation
                .Subscribe(x =>
                {
                    _azureSettings.TwoStepTranslation = x;
                    _azureSettings.Save();
                })
                .AddTo(d);


            From = new ReactiveProperty<string?>().AddTo(d);
            To = new ReactiveProperty<string?>().AddTo(d);

            OpenDictionary = new ReactiveCommand().AddTo(d);
            OpenDictionary
                .Subscribe(OnOpenDictionary)
                .AddTo(d);

            Refresh = new ReactiveCommand().AddTo(d);
            Refresh
                .Subscribe(() =>
                {
                    // The returned task is not awaited; progress and outcome reach the view only
                    // through the Refreshing, Available and Error observations above.
                    _languages.RefreshAsync();
                })
                .AddTo(d);

            // CombineLatest emits once all three sources have a value, which happens immediately
            // because each replays its current value. From starts null, so Translate stays
            // disabled until text is entered. AsyncReactiveCommand also stays disabled while
            // OnTranslate's task is running, so translations cannot overlap.
            Translate = Available
                .CombineLatest(From, Languages, CheckCanTranslate)
                .ToAsyncReactiveCommand()
                .AddTo(d);
            Translate
                .Subscribe(() =>
                {
                    return OnTranslate();
                })
                .AddTo(d);

            ShowTranslationDialog = new ReactiveCommand().AddTo(d);
            ShowTranslationDialog.Subscribe(OnShowTranslationDialog).AddTo(d);


            // Executable only while the latest value of every source is true: the slide service
            // reports slides, To has content, and a target language list exists. The int parameter
            // becomes the context passed to EditMessageService.
            InputTranslation = new IObservable<bool>[]
                {
                    _slideSelectionService.AnySlides,
                    To.Select(x => x.HasContent()),
                    Languages.Select(x => x != null),
                }.CombineLatestValuesAreAllTrue()
                .ToReactiveCommand<int>()
                .AddTo(d);

            InputTranslation.Subscribe(OnInputTranslation).AddTo(d);
        }

        /// <summary>
        /// Builds the same public surface with constant values and one-entry lists so every bound
        /// property is non-null. No commands are subscribed here, so executing them does nothing.
        /// </summary>
        public TranslationViewModel()
        {
            Available = Observable.Return(true).ToReadOnlyReactiveProperty().AddTo(d);
            Refreshing = Observable.Return(false).ToReadOnlyReactiveProperty().AddTo(d);
            ShowError = Observable.Return(false).ToReadOnlyReactiveProperty().AddTo(d);
            Error = Observable.Return<string?>("エラー情報").ToReadOnlyReactiveProperty().AddTo(d);

            IReadOnlyList<TranslationLanguage> fromList = new List<TranslationLanguage>
            {
                TranslationLanguage.AutoDetect,
                DummyTranslationLanguage.Dummy,
            };
            FromLanguages = fromList.ToReadOnlyProperty().AddTo(d);
            SelectedFromLanguage = new ReactiveProperty<TranslationLanguage?>().AddTo(d);

            IReadOnlyList<TranslationLanguage>? list = new List<TranslationLanguage>
            {
                DummyTranslationLanguage.Dummy,
            };
            Languages = list.ToReadOnlyProperty().AddTo(d);
            SelectedLanguage = new ReactiveProperty<TranslationLanguage?>(Languages.Value![0]).AddTo(d);
            SelectedMidLanguage = new ReactiveProperty<TranslationLanguage?>(Languages.Value![0]).AddTo(d);
            EnableTwoStepTranslation = new ReactiveProperty<bool>(false).AddTo(d);

            From = new ReactiveProperty<string?>("翻訳元").AddTo(d);
            To = new ReactiveProperty<string?>("翻訳先").AddTo(d);

            OpenDictionary = new ReactiveCommand().AddTo(d);
            Refresh = new ReactiveCommand().AddTo(d);
            Translate = new AsyncReactiveCommand().AddTo(d);
            ShowTranslationDialog = new ReactiveCommand().AddTo(d);
        }

        private void OnInputTranslation(int context)
        {
            // Replaces existing content with the translated text; To has content here because the
            // command's executability requires HasContent.
            EditMessageService.Raise(To.Value!, context, InputMethod.Replace);
        }

        /// <summary>
        /// Unity fills this property after construction, so it is still null inside the
        /// constructors.
        /// </summary>
        [Unity.Dependency]
        public CustomTranslatorViewModel? CustomTranslatorViewModel { get; set; }

        public ReadOnlyReactiveProperty<bool> Available { get; }

        public ReadOnlyReactiveProperty<bool> Refreshing { get; }
        public ReadOnlyReactiveProperty<bool> ShowError { get; }
        public ReadOnlyReactiveProperty<string?> Error { get; }

        public ReadOnlyReactiveProperty<IReadOnlyList<TranslationLanguage>> FromLanguages { get; }
        public ReactiveProperty<TranslationLanguage?> SelectedFromLanguage { get; }


        public ReadOnlyReactiveProperty<IReadOnlyList<TranslationLanguage>?> Languages { get; }
        public ReactiveProperty<TranslationLanguage?> SelectedLanguage { get; }
        public ReactiveProperty<TranslationLanguage?> SelectedMidLanguage { get; }
        public ReactiveProperty<bool> EnableTwoStepTranslation { get; }

        public ReactiveProperty<string?> From { get; }
        public ReactiveProperty<string?> To { get; }

        public ReactiveCommand OpenDictionary { get; }

        public ReactiveCommand Refresh { get; }

        public AsyncReactiveCommand Translate { get; }
        public ReactiveCommand ShowTranslationDialog { get; }

        public ReactiveCommand<int> InputTranslation { get; }

        /// <summary>
        /// Receives, in order, the latest Available, From and Languages values from the
        /// CombineLatest in the constructor. For example, Available true, From "  " and a non-null
        /// list gives false, because whitespace-only text is rejected.
        /// </summary>
        private bool CheckCanTranslate(
            bool a,
            string? f,
            IReadOnlyList<TranslationLanguage>? l)
        {
            if (a == false)
            {
                return false;
            }
            if (f.IsNullOrWhiteSpace())
            {
                return false;
            }
            if (l == null)
            {
                return false;
            }

            return true;
        }

        private void OnOpenDictionary()
        {
            _dialogService.ShowDictionary();
        }

        /// <summary>
        /// Values are read once at the start, so edits made while the request runs do not affect
        /// it. The source and intermediate languages and the two-step flag are not passed
        /// separately; the translator receives them through _azureSettings, where the subscriptions
        /// above have already stored their codes.
        /// </summary>
        private async Task OnTranslate()
        {
            var from = From.Value;
            var to = SelectedLanguage.Value;

            // These guards let the method return quietly on blank text or no target selection.
            // CheckCanTranslate does not look at SelectedLanguage, so a null target is caught only
            // by the check below.
            if (from.IsNullOrWhiteSpace())
            {
                return;
            }

            if (to == null)
            {
                return;
            }

            try
            {
                // ConfigureAwait(false) means the assignment to To may run on a thread-pool thread
                // rather than on the caller's context.
                var text = await _translator.TranslateAutoAsync(
                    from,
                    to,
                    _azureSettings
                ).ConfigureAwait(false);

                To.Value = text;
            }
            catch (Exception e)
            {
                _logger.Error(e, "Translation failed.");
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Disposing d ends all subscriptions, so later changes in the language service or the
        /// settings no longer reach this instance.
        /// </summary>
        public void Dispose()
        {
            d.Dispose();
        }

        private void OnShowTranslationDialog()
        {
            _dialogService.ShowDictionary();
        }
    }
}
