/*
 * Runs the application's startup as a chain of checks and setup steps, each announced through the
 * Progress event so a splash screen can show it. Initialize drives the chain in this order:
 * settings upgrade, container setup, module and voice checks, activation, PowerPoint handling,
 * full container configuration, settings repair, encoder and FFmpeg setup, playlist loading and
 * main view creation. Most check methods return true to mean "stop", while CheckPowerPoint and
 * CheckPptApp return true to mean "go on", so Initialize negates those two. The container is
 * configured in stages (Initialize, ConfigureForUserRegistration, ConfigureForPowerPointCheck,
 * Configure), each before the steps that resolve services from it.
 */
using NLog;
using Cydevex.RealNarrators.Activation;
using Cydevex.RealNarrators.AudioSaving;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.Keys.Utility;
using Cydevex.RealNarrators.PpsxSaving;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Startup;
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.Translation.Azure;
using Cydevex.RealNarrators.Utility;
using Cydevex.RealNarrators.Utils;
using Cydevex.RealNarrators.ViewModels;
using Cydevex.RealNarrators.Views;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.VideoSaving;
using Cydevex.RealNarrators.VideoTool.FFmpeg;
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.Audio.Player;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Unity;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using System.IO;
using RequestKeyPair = Cydevex.RealNarrators.Activation.Request.KeyPair;

namespace Cydevex.RealNarrators
{
    /// <summary>
    /// スプラッシュ画面で起動状態を表示しながら初期化と起動を処理するクラスです。
    /// </summary>
    static class BootStrap
    {
        static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 初期化の進捗が発生したときに発生します。
        /// </summary>
        public static event EventHandler<BootStrapProgressEventArgs> Progress;

        /// <summary>
        /// アプリケーションを初期化します。
        /// </summary>
        /// <param name="container">DIコンテナ。</param>
        /// <returns>実行可能な状態ならTrue。</returns>
        public static async Task<bool> Initialize(IUnityContainer container)
        {
            // Any exception from a step is logged as fatal and reported as false, so the caller
            // treats it the same as a refused start.
            try
            {
                OnProgress(Properties.Resources.BootStrap_InitializeStart);
                // Yielding after a progress message returns control to the caller's context before
                // the next, mostly synchronous, step runs, which gives Progress handlers a chance
                // to update the display.
                await Task.Yield();
                // Settings are upgraded first, before any later step reads or repairs them.
                UpgradeSettings();
                AppContainer.Initialize(container);

                OnProgress(Resources.BootStrap_InitializeModuleCheck);
                // CheckModule, CheckVoice and CheckUserRegistration return true when startup must
                // stop, so true here leads to returning false.
                if (CheckModule())
                {
                    return false;
                }

                await Task.Yield();

                OnProgress("音声ファイルインストールチェック");
                if (CheckVoice())
                {
                    return false;
                }

                await Task.Yield();

                OnProgress(Resources.BootStrap_InitializeUserRegistration);
                if (CheckUserRegistration(container))
                {
                    return false;
                }

                await Task.Yield();

                OnProgress(Resources.BootStrap_InitializePowerPoint);
                // CheckPowerPoint has the opposite sense: true means continue, hence the negation.
                if (!CheckPowerPoint(container)) return false;

                await Task.Yield();

                OnProgress(Resources.BootStrap_InitializeProgramModule);
                // Full registration happens only after activation and the PowerPoint check have
                // passed; the steps below resolve their services from this configuration.
                AppContainer.Configure(container);
                Logger.Trace("Container initialized.");

                await Task.Yield();

                OnProgress(Resources.BootStrap_InitializePptApp);
                // CheckPptApp returns true only when the PowerPoint application is usable.
                if (!CheckPptApp(container)) return false;

                await Task.Yield();

                OnProgress(Resources.BootStrap_InitializeSettings);
                FixSettings(container);

                await Encoders.Initialize();
                await FFmpegWrapper.Initialize();

                await Task.Yield();

                OnProgress(Resources.BootStrap_InitializePLaylist);
                LoadDefaultPlaylist(container);

                await Task.Yield();

                OnProgress(Resources.BootStrap_InitializeMainWindow);
                CreateInstance(container);

                // True is reached only when every check passed and the main view and view model
                // were created.
                return true;
            }
            catch (Exception e)
            {
                Logger.Fatal(e);
                return false;
            }
        }

        /// <summary>
        /// 設定をアップグレードします。
        /// </summary>
        private static void UpgradeSettings()
        {
            // Upgrade copies the previous version's user values, so running it only when no user
            // config file exists for this version keeps later starts from overwriting current
            // values with old ones.
            if (!IsUpgradeRequired())
            {
                return;
            }

            UpgradeSetting(Settings.Default);
            UpgradeSetting(WindowSettings.Default);
            UpgradeSetting(EditSettings.Default);
            UpgradeSetting(HitachiVoiceConfig.Default);
            UpgradeSetting(HitachiVoiceSettings.Default);
            UpgradeSetting(MsVoiceSettings.Default);
            UpgradeSetting(EncoderSettings.Default);
            UpgradeSetting(PlayerSettings.Default);
            UpgradeSetting(ApplicationSlideShowSettings.Default);
            UpgradeSetting(RealTimeSlideShowSettings.Default);
            UpgradeSetting(EmbedSlideShowSettings.Default);
            UpgradeSetting(VideoSaveSettings.Default);
            UpgradeSetting(PpsxSaveSettings.Default);
            UpgradeSetting(VideoToolSettings.Default);
            UpgradeSetting(AzureSettings.Default);
            UpgradeSetting(CaptionSettings.Default);
        }

        /// <summary>
        /// 現在のバージョンのユーザー設定ファイルがまだ無い場合にTrueを返します。
        /// </summary>
        /// <returns>アップグレードが必要ならTrue。</returns>
        private static bool IsUpgradeRequired()
        {
            try
            {
                // The PerUserRoamingAndLocal configuration is the user-level file for the running
                // version; HasFile is false when that file has not been written yet, as on the
                // first start after a version change.
                return !System.Configuration.ConfigurationManager
                    .OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal)
                    .HasFile;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                // If the check itself fails, the upgrade is attempted anyway.
                return true;
            }
        }

        /// <summary>
        /// <see cref="ApplicationSettingsBase"/>の設定アップグレードを例外のMessageBoxshow表示なしでやります。
        /// </summary>
        /// <typeparam name="T">設定の型。</typeparam>
        /// <param name="setting">設定。</param>
        private static void UpgradeSetting<T>(T setting)
            where T : System.Configuration.ApplicationSettingsBase
        {
            try
            {
                // An exception is only logged, so the remaining settings classes in
                // UpgradeSettings still get upgraded and no message box appears.
                setting.Upgrade();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// 進捗を送信します。
        /// </summary>
        /// <param name="msg">メッセージ。</param>
        private static void OnProgress(string msg)
        {
            var args = new BootStrapProgressEventArgs(msg);
            // The event is static, so the sender is null; with no subscribers nothing happens.
            Progress?.Invoke(null, args);
        }

        /// <summary>
        /// コアとモジュールの確認をします
        /// </summary>
        /// <returns>終了が指示されていたらTrue。</returns>
        private static bool CheckModule()
        {
            try
            {
                // Any Check that throws sends control to the catch below, which is the only way
                // this method returns true (stop).
                HitachiInstall.Check("{D5EBF88E-1C1A-4F5A-9E85-C156D93B25C3}");
                AudioSavingInstall.Check("{C379F374-835D-4E3C-83ED-6B4BC0EFB638}");
                VideoSavingInstall.Check("{396143DB-E728-437C-86B2-54F7BC376C95}");
                PpsxSavingInstall.Check("{11DDFD81-CFD2-4333-86DB-C2F63F0D5197}");
                TranslationInstall.Check(TranslationModule.Guid); // 必要ならここで例外
                return false;
            }
            catch (Exception e)
            {
                // The error box is shown here before returning true, so Initialize ends without
                // any message of its own.
                Logger.Error(e);
                MessageBox.Show(Resources.BootStrap_ModuleCheckErrorMessage,
                    Resources.BootStrap_ModuleCheckErrorCaption,
                    MessageBoxButton.OK);
                // ここでメッセージボックス出して終了してます
                return true;
            }
        }

        private static bool CheckVoice()
        {
            try
            {
                var setting = HitachiVoiceConfig.Default;
                // Errors in the configured Hitachi voice setup open the selection dialog; an empty
                // error list skips it and continues.
                if (HitachiInstall.GetErrors(setting).ToArray().Any())
                {
                    using (var viewModel = new HitachiVoiceSelectionViewModel())
                    {
                        var view = new HitachiVoiceSelection()
                        {
                            DataContext = viewModel,
                            Owner = Application.Current.MainWindow
                        };
                        // ShowDialog blocks until the dialog closes; LaunchOption then holds the
                        // user's choice.
                        view.ShowDialog();
                        var option = viewModel.LaunchOption;
                        // Continue false stops startup; NoVoice true goes on without saving
                        // anything; otherwise the chosen source and folder are stored and saved
                        // for later runs.
                        if (!option.Continue) return true;
                        if (!option.NoVoice)
                        {
                            setting.HitachiFileSource = viewModel.FileSource.Value;
                            setting.HitachiDirectory = viewModel.SelectedPath.Value;
                            setting.Save();
                        }
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                MessageBox.Show("日本語音声のインストールチェック中にエラーが発生しました。",
                    "音声ファイルインストールエラー",
                    MessageBoxButton.OK);
                // ここでメッセージボックス出して終了してます
                return true;
            }
        }

        /// <summary>
        /// Calls to the two Conditional methods are compiled out when their symbols are undefined,
        /// leaving done false so the next check runs; the attribute keeps this method from being
        /// inlined or optimized.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private static bool CheckUserRegistration(IUnityContainer container)
        {
            // result starts as true (stop), so it only turns into "continue" when a check
            // explicitly sets it.
            bool result = true;
            bool done = false;
            // With DEBUG defined the method ends here with false (continue), ahead of the dongle
            // check.
            CheckUserRegistrationDebug(ref result, ref done);
            if (done)
            {
                return result;
            }

            CheckUserRegistrationRockey(ref result, ref done);
            if (done)
            {
                return result;
            }

            // Without either symbol, the online or offline activation path decides.
            return CheckUserRegistrationNormal(container);
        }

        /// <summary>
        /// デバッグオプションチェック。
        /// </summary>
        /// <param name="result">起動するならTrue。</param>
        /// <param name="done">確認した場合にTrue。</param>
        [System.Diagnostics.Conditional("DEBUG")]
        private static void CheckUserRegistrationDebug(ref bool result, ref bool done)
        {
            Logger.Info("デバッグモード: ユーザー認証スキップ");
            // false means startup continues without any activation.
            result = false;
            done = true;
        }

        /// <summary>
        /// ロッキー認証チェック。
        /// </summary>
        /// <param name="result">起動するならTrue。</param>
        /// <param name="done">確認した場合にTrue。</param>
        [System.Diagnostics.Conditional("Rockey")]
        private static void CheckUserRegistrationRockey(ref bool result, ref bool done)
        {
            Logger.Info("ドングルユーザー認証");
            // Item1 reports whether activation succeeded and Item2 carries a message for the user.
            var ret = RockeyModule.GetFunction().Activate(594717268, DateTime.Today, "{BBDDA6AA-7444-4B3E-B1C4-3FBF6F7732D8}");
            // The message is shown whether activation succeeded or not.
            MessageBox.Show(ret.Item2, "ドングル");
            // The result is negated, so a failed activation stops startup.
            result = !ret.Item1;
            done = true;
        }

        /// <summary>
        /// ユーザー認証。
        /// </summary>
        /// <returns>終了指定。</returns>
        private static bool CheckUserRegistrationNormal(IUnityContainer container)
        {
            // Only the services activation needs are registered here, and BaseUri is set from
            // Settings before any activation call is made.
            AppContainer.ConfigureForUserRegistration(container);
            ActivationService.OnlineActivationConfig.BaseUri = Settings.Default.ActivationBaseUri;

            // An existing activation validated as Ok continues without any dialog; every other
            // validation result leads to the option dialog.
            if (ActivationService.IsActivated(ProductInfoProvider.GetProductInfo()) == ActivationResponseValidationResult.Ok)
            {
                Logger.Info("ユーザー認証情報確認成功");
                return false;
            }

            var userRegistrationService = container.Resolve<ActivationDialogService>();
            var option = userRegistrationService.ConfirmActivationOption();
            switch (option)
            {
                case ActivationOption.Online:
                    Logger.Info("オンラインユーザー認証が選択されました。");
                    return OnlineUserRegistration(container);
                case ActivationOption.OfflineRequest:
                    Logger.Info("オフラインユーザー認証申請が選択されました。");
                    return OfflineUserRegistrationRequest(container);
                case ActivationOption.OfflineResponse:
                    Logger.Info("オフラインユーザー認証入力が選択されました。");
                    return OfflineUserRegistrationResponse(container);
                // An option matched by no case stops startup.
                default:
                    Logger.Error("ActivationOption selection out of range.");
                    return true;
            }
        }

        /// <summary>
        /// オンラインユーザー認証。
        /// </summary>
        /// <returns>Trueなら終了が指示されている。</returns>
        private static bool OnlineUserRegistration(IUnityContainer container)
        {
            var request = new ActivationRequest();
            var dialog = container.Resolve<ActivationDialogService>();
            dialog.ShowUserInfoEdit(request);
            // ShowUserInfoEdit leaves UserInfo null when the user cancels, which stops startup.
            if (request.UserInfo == null)
            {
                Logger.Info("オンラインユーザー認証がキャンセルされました。");
                return true;
            }

            request.SystemInfo = new SystemInfo();
            request.ProductInfo = ProductInfoProvider.GetProductInfo();
            // The public key of this product's primary key pair is attached to the request as
            // Base64 text.
            request.PublicKey = RequestKeyPair.GetPrimaryKeyPair(ProductInfoProvider.GetProductInfo()).PublicKey.EncodeBase64();
            // Startup continues only when the online dialog reports Ok.
            return !dialog.ShowOnline(request).Ok;
        }

        /// <summary>
        /// オフラインユーザー認証申請。
        /// </summary>
        /// <returns>Trueなら終了が指示されている。</returns>
        private static bool OfflineUserRegistrationRequest(IUnityContainer container)
        {
            var request = new ActivationRequest();
            var dialog = container.Resolve<ActivationDialogService>();
            dialog.ShowUserInfoEdit(request);
            if (request.UserInfo == null)
            {
                Logger.Info("オフラインユーザー認証がキャンセルされました。");
                return true;
            }

            request.SystemInfo = new SystemInfo();
            request.ProductInfo = ProductInfoProvider.GetProductInfo();
            request.PublicKey = RequestKeyPair.GetPrimaryKeyPair(ProductInfoProvider.GetProductInfo()).PublicKey.EncodeBase64();
            // The offline request is only shown for the user to pass on; startup stops whatever
            // happens, and the answer is entered through the OfflineResponse option on a later
            // start.
            dialog.ShowOfflineRequest(request);
            return true; // 必ず終了
        }

        /// <summary>
        /// オフラインユーザー認証入力。
        /// </summary>
        /// <returns>Trueなら終了が指示されている。</returns>
        private static bool OfflineUserRegistrationResponse(IUnityContainer container)
        {
            var dialog = container.Resolve<ActivationDialogService>();
            // Startup continues only when the entered response is accepted (Ok).
            return !dialog.ShowOfflineInput().Ok;
        }

        /// <summary>
        /// PowerPointの状態をチェックし状況に合わせた処理。
        /// </summary>
        private static bool CheckPowerPoint(IUnityContainer container)
        {
            // Unlike the checks above, true here means continue and false means quit.
            AppContainer.ConfigureForPowerPointCheck(container);
            var processId = PowerPointProcessFinder.GetPowerPoint();
            // With no running PowerPoint process there is nothing to handle, so startup continues.
            if (processId == null)
            {
                return true;
            }

            Logger.Info("PowerPoint process found.");
            var powerPointService = container.Resolve<StartupTaskDialogService>();
            switch (powerPointService.ConfirmPowerpointHandling())
            {
                case PowerPointHandling.StopPowerPointAndStart:
                    // If PowerPoint closes on request, startup continues; otherwise the user is
                    // asked how to stop it.
                    if (PowerPointProcessFinder.ClosePowerPoint(processId.Value))
                    {
                        return true;
                    }

                    switch (powerPointService.ConfirmPowerPointStopOption())
                    {
                        case PowerPointStop.Manual:
                            // Manual waits for the user to exit PowerPoint and Kill ends the
                            // process, both then continue; Cancel, or any value no case matches,
                            // quits.
                            PowerPointProcessFinder.WaitExitPowerPoint(processId.Value);
                            return true;
                        case PowerPointStop.Kill:
                            PowerPointProcessFinder.KillPowerPoint(processId.Value);
                            return true;
                        case PowerPointStop.Cancel:
                            return false;
                    }

                    return false;
                case PowerPointHandling.KeepPowerPointAndStart:
                    return true;
                // Stop-and-quit closes PowerPoint but still ends startup; keep-and-quit just ends
                // it.
                case PowerPointHandling.StopPowerPointAndQuite:
                    PowerPointProcessFinder.ClosePowerPoint(processId.Value);
                    return false;
                case PowerPointHandling.KeepPowerPointAndQuite:
                    return false;
            }

            // A handling value matched by no case lets startup continue.
            return true;
        }

        private static bool CheckPptApp(IUnityContainer container)
        {
            var app = container.Resolve<PptApplication>();
            // An error text or an unavailable application shows the error dialog and quits; past
            // this check Available is true, so the method returns true.
            if (app.Error.HasContent() || !app.Available)
            {
                container.Resolve<StartupTaskDialogService>().ShowPowerPointError(app.Error);

                return false;
            }

            return app.Available;
        }

        /// <summary>
        /// 設定ファイルの内容を確認する。
        /// </summary>
        private static void FixSettings(IUnityContainer container)
        {
            // When Azure settings are registered and hold a key, the key is written to KeyStorage,
            // then cleared in the settings and saved, so the settings file no longer holds it.
            if (container.IsRegistered<AzureSettings>())
            {
                var azure = container.Resolve<AzureSettings>();
                if (azure.Key.HasContent())
                {
                    KeyStorage.WriteKey(azure.Key, azure);
                    azure.Key = "";
                    azure.Save();
                }
            }

            var setting = container.Resolve<WindowSettings>();
            // A saved minimized state is reset to Normal so the main window does not open
            // minimized.
            if (setting.WindowState == WindowState.Minimized)
            {
                OnProgress(Resources.BootStrap_FixWindowSetting);
                setting.WindowState = WindowState.Normal;
            }

            WindowSizeUtility.FixWindowSize(setting);

            setting.Save();

            container.Resolve<ITranslationLanguages>().Refresh();

            OnProgress(Resources.BootStrap_FixSlideshowSetting);
            var defaultFont = System.Drawing.SystemFonts.DefaultFont;

            {
                var hs = container.Resolve<HitachiVoiceSettings>();
                var synth = container.Resolve<IHitVoiceSynth>();
                // If the stored Hitachi voice kind matches no installed voice, the first voice's
                // number is used instead, or 0 when no voice is installed.
                if (!synth.Voices.Any(v => v.Is(hs.HitachiKind)))
                {
                    OnProgress(Resources.BootStrap_FixJanapenseVoiceSetting);
                    hs.HitachiKind = synth.Voices.FirstOrDefault()?.GetNumber() ?? 0;
                    hs.Save();
                }
            }

            {
                var ms = container.Resolve<MsVoiceSettings>();
                var synth = container.Resolve<MsVoiceSynthes>();
                // Same repair for the SAPI voice by name; with no voices installed, MsName becomes
                // null.
                if (!synth.Voices.Any(v => v.Is(ms.MsName)))
                {
                    OnProgress(Resources.BootStrap_FixSapiVoiceSettings);
                    ms.MsName = synth.Voices.FirstOrDefault()?.DisplayName;
                    ms.Save();
                }
            }

            var player = container.Resolve<PlayerSettings>();
            // Only unset (null) device names get the defaults; any name already chosen is kept.
            if (player.WasapiOutDeviceName == null) player.WasapiOutDeviceName = PlayerDevice.WasapiDefault;
            if (player.DirectSoundDeviceOutName == null) player.DirectSoundDeviceOutName = PlayerDevice.DirectSoundDefault;
            if (player.WaveOutDeviceName == null) player.WaveOutDeviceName = PlayerDevice.WaveOutDefault;
            player.Save();
        }

        /// <summary>
        /// デフォルトのプレイリストを読み込みます。
        /// </summary>
        private static void LoadDefaultPlaylist(IUnityContainer container)
        {
            var settings = Settings.Default;
            var filePath = IO.FileSourceTypeHelper.Combine(settings.DefaultPlaylistBase, settings.DefaultPlaylist);
            // Without a playlist file there is nothing to load or back up.
            if (!File.Exists(filePath))
            {
                return;
            }

            var app = Application.Current as App;
            // Only in forced debug mode and only after the user answers Yes, the playlist is moved
            // to the desktop instead of loaded; loading is skipped in this branch either way.
            if (app != null && app.ForceDebugMode && ShowConfirmPlaylistBackupDialog())
            {
                var backupFileName = GetDefaultPlaylistBackupPath();
                try
                {
                    File.Move(filePath, backupFileName);
                }
                catch (Exception e)
                {
                    // After a failed move the file stays in place but is still not loaded on this
                    // run.
                    Logger.Error(e);
                    ShowbackupErrorDialog();
                }

                return;
            }

            // FileSelectionService is resolved first and not kept, so the container creates it
            // before the playlist is read.
            container.Resolve<FileSelectionService>();
            var openService = container.Resolve<FileOpenService>();
            openService.ReadPlaylist(filePath);
        }

        private static bool ShowConfirmPlaylistBackupDialog()
        {
            return GeneralTaskDialogService.ShowYesNo(
                "デフォルトプレイリスト削除確認",
                "デフォルトのプレイリストを削除できます。",
                $"起動に問題がある場合、デフォルトのプレイリストを削除することで状況が改善する可能性があります。\r\nはいを選択した場合、プレイリストをデスクトップにバックアップした後に削除します。");
        }

        private static string GetDefaultPlaylistBackupPath()
        {
            // The backup name carries a minute-resolution timestamp in yyyyMMddhhmm format under
            // the desktop folder; the path passes through EnsureNotExists before its full name is
            // returned.
            return new FileInfo(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
                    $"RN3プレイリストバックアップ-{DateTime.Now:yyyyMMddhhmm}.r3pl")
                ).EnsureNotExists().FullName;
        }
        private static void ShowbackupErrorDialog()
        {
            GeneralTaskDialogService.ShowError(
                "デフォルトプレイリストバックアップ失敗",
                "デフォルトプレイリストのバックアップに失敗しました。",
                $"デフォルトプレイリストのバックアップに失敗しました。\r\n読み込みはスキップされますが、ファイルはそのままになっています。");
        }

        /// <summary>
        /// メインウインドウを作成して表示
        /// </summary>
        private static void CreateInstance(IUnityContainer container)
        {
            // The view model and view are resolved and bound here; no Show call is made in this
            // method.
            var viewModel = container.Resolve<MainViewModel>();
            var mainWindow = container.Resolve<MainView>();
            mainWindow.DataContext = viewModel;
            // EditSaveConfirmationService is resolved only so the container creates it; the
            // instance is discarded.
            var _ = container.Resolve<EditSaveConfirmationService>();
        }
    }
}
