/*
 * Lets the user enter a translation service key, choose a region and endpoints, and check that
 * they work. Reactive properties hold the region and two base URIs, and the injected settings
 * supply their starting values. The region commands rewrite the URIs from the current region.
 * Activate takes the key from the PasswordBox it is given and writes the values into the shared
 * default settings, then refreshes the language list and runs a sample translation. When both
 * checks succeed it stores the key, saves the settings and asks the window to close; otherwise it
 * reloads the settings.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.Translation.Azure;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.Extensions;
using Unity;
using MessageBox = System.Windows.MessageBox;
using PasswordBox = System.Windows.Controls.PasswordBox;

namespace Cydevex.RealNarrators.ViewModels
{
    class AzureKeyViewModel : INotifyPropertyChanged, IDisposable
    {
        public ReactiveProperty<string> Key { get; }
        public ReactiveProperty<string> Region { get; }
        public ReactiveProperty<string> TranslateBaseUri { get; }
        public ReactiveProperty<string> TokenBaseUri { get; }
        public ReactiveCommand OpenAzure { get; }
        public ReactiveCommand ClearKey { get; }
        public ReactiveCommand SetGlobalBaseUrl { get; }
        public ReactiveCommand UpdateBaseUrl { get; }
        public AsyncReactiveCommand<object> Activate { get; }
        /// <summary>
        /// Activate calls Request on this after a successful check, so the view can close its
        /// window.
        /// </summary>
        public WindowCloseRequester WindowCloseRequester { get; } = new WindowCloseRequester();
        private readonly AzureSettings _azureSettings;
        private readonly ITranslationLanguages _translationLanguages;
        private readonly ITranslator _translator;
        private readonly ILogger _logger;
        /// <summary>
        /// Holds every property, command and subscription the constructors create, so one Dispose
        /// releases them all.
        /// </summary>
        private readonly CompositeDisposable _d = new CompositeDisposable();

        [InjectionConstructor]
        public AzureKeyViewModel(AzureSettings azureSettings, ITranslationLanguages translationLanguages, ITranslator translator, ILogger logger)
        {
            _azureSettings = azureSettings;
            _translationLanguages = translationLanguages;
            _translator = translator;
            _logger = logger;

            // Key starts empty and is not loaded from storage, because Activate reads the key from
            // the PasswordBox instead.
            Key = new ReactiveProperty<string>("").AddTo(_d);
            Region = new ReactiveProperty<string>(azureSettings.Region).AddTo(_d);
            TranslateBaseUri = new ReactiveProperty<string>(azureSettings.TranslateBasePath).AddTo(_d);
            TokenBaseUri = new ReactiveProperty<string>(azureSettings.TokenBasePath).AddTo(_d);
            OpenAzure = new ReactiveCommand().AddTo(_d);
            ClearKey = new ReactiveCommand().WithSubscribe(OnClearKey).AddTo(_d);
            SetGlobalBaseUrl = new ReactiveCommand().WithSubscribe(OnSetGlobalBaseUrl).AddTo(_d);
            UpdateBaseUrl = new ReactiveCommand().WithSubscribe(OnUpdateBaseUrl).AddTo(_d);
            Activate = new AsyncReactiveCommand<object>().AddTo(_d);

            // These subscriptions also go into _d, so Dispose ends them along with the commands.
            OpenAzure.Subscribe(OnOpenAzure).AddTo(_d);
            Activate.Subscribe(OnActivate).AddTo(_d);
        }

        /// <summary>
        /// This constructor fills in sample values and creates only these five members, so the
        /// other commands stay null. Activate is enabled only while Key has content.
        /// </summary>
        public AzureKeyViewModel()
        {
            Key = new ReactiveProperty<string>("aaabbbccc").AddTo(_d);
            Region = new ReactiveProperty<string>("global").AddTo(_d);
            TranslateBaseUri = new ReactiveProperty<string>("translate").AddTo(_d);
            TokenBaseUri = new ReactiveProperty<string>("token").AddTo(_d);
            Activate = Key.Select(x => x.HasContent()).ToAsyncReactiveCommand().AddTo(_d);
        }

        private void OnSetGlobalBaseUrl()
        {
            Region.Value = null;
            OnUpdateBaseUrl();
        }

        /// <summary>
        /// Chooses endpoints from the region. The translate URI is the global one in every branch,
        /// and only the token URI changes. For example, the region "westus" makes TokenBaseUri the
        /// regional template formatted with "westus".
        /// </summary>
        private void OnUpdateBaseUrl()
        {
            // An empty region and the region "global" both give the global pair of URIs.
            if (Region.Value.IsNullOrEmpty())
            {
                TranslateBaseUri.Value = EndPoints.GlobalBaseUri;
                TokenBaseUri.Value = EndPoints.GlobalTokenBaseUri;
            }
            else if (Region.Value.Equals("global"))
            {
                TranslateBaseUri.Value = EndPoints.GlobalBaseUri;
                TokenBaseUri.Value = EndPoints.GlobalTokenBaseUri;
            }
            else
            {
                TranslateBaseUri.Value = EndPoints.GlobalBaseUri;
                TokenBaseUri.Value = string.Format(EndPoints.RegionAccessTokenEndPointTemplate, Region.Value);
            }
        }

        private void OnOpenAzure()
        {
            // UseShellExecute is true so the portal address opens in the default handler instead
            // of being started as a program.
            Process.Start(new ProcessStartInfo(_azureSettings.PortalWabPage) { UseShellExecute = true });
        }

        private void OnClearKey()
        {
            // Deletes the stored key at the settings' path and leaves the form fields unchanged.
            KeyStorage.DeleteKey(_azureSettings.PathSource);
        }

        private async Task OnActivate(object obj)
        {
            try
            {
                // If obj is not a PasswordBox, the cast throws and the catch below handles it as a
                // failed check.
                var passwordBox = (PasswordBox)obj;

                // These values are written to the shared default settings before the checks run.
                // They are saved only on success and are reloaded otherwise.
                AzureSettings.Default.Region = Region.Value;
                AzureSettings.Default.TranslateBasePath = TranslateBaseUri.Value;
                AzureSettings.Default.TokenBasePath = TokenBaseUri.Value;

                var langOk = await _translationLanguages.RefreshAsync();
                // A non-empty translation of "Hi" from English to Japanese counts as proof that
                // the key works.
                var transOk = (await _translator.TranslateAsync("Hi", TranslationLanguage.FromCode("en"), TranslationLanguage.FromCode("ja"), passwordBox.Password)).HasContent();
                if (langOk && transOk)
                {
                    // Stored only once it has worked, so a wrong key leaves the previous one in place.
                    if (passwordBox.Password.HasContent())
                    {
                        // If the password is empty, nothing is written, so the stored key stays in
                        // place while the new endpoints are still saved.
                        KeyStorage.WriteKey(passwordBox.Password, _azureSettings);
                    }
                    AzureSettings.Default.Save();
                    MessageBox.Show("キーの確認が完了しました。\r\n設定を反映するためにアプリケーションを再起動してください。", "翻訳APIキー確認成功", System.Windows.MessageBoxButton.OK);
                    WindowCloseRequester.Request();
                }
                else
                {
                    // Reloading discards the region and URI values written above that were never
                    // saved.
                    AzureSettings.Default.Reload();
                    MessageBox.Show("キーの確認に失敗しました。\r\nインターネットに接続しているか、Azureのサービスに接続できるか、キーが正しいかを再度確認してください。", "翻訳APIキー確認失敗", System.Windows.MessageBoxButton.OK);
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a failed cast or a network error, is logged and then
                // handled like a failed check.
                _logger.Error(e);
                AzureSettings.Default.Reload();
                MessageBox.Show("キーの確認に失敗しました。\r\nインターネットに接続しているか、Azureのサービスに接続できるか、キーが正しいかを再度確認してください。", "翻訳APIキー確認失敗", System.Windows.MessageBoxButton.OK);
            }
        }

        public void Dispose()
        {
            // Disposes every item that was added to _d.
            _d?.Dispose();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
