/*
 * Builds the Unity dependency-injection setup for the application. Initialize adds container
 * extensions, then one of the Configure methods registers the types for a run mode, and the
 * container builds objects on demand from those registrations. Configure registers settings
 * objects first, then picks the speech-platform and WinRT voice implementations at runtime, then
 * registers models, view models and views. Most services use ContainerControlledLifetimeManager,
 * so each resolves to one shared instance per container, while dialogs and entry editors are
 * transient. Several interfaces are mapped by factory onto one concrete singleton, so different
 * consumers share the same object.
 */
using System;
using Microsoft.Win32;
using Cydevex.RealNarrators.AudioSaving;
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.Audio.Player;
using Cydevex.RealNarrators.Edit;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.Files;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.Presenting;
using Cydevex.RealNarrators.Presenting.RealTime;
using Cydevex.RealNarrators.PpsxSaving;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.TextProcessing.SlideNote;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Tags;
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.Translation.Azure;
using Cydevex.RealNarrators.Translation.Empty;
using Cydevex.RealNarrators.Translation.Network;
using Cydevex.RealNarrators.TranslationSaving;
using Cydevex.RealNarrators.VideoSaving;
using Cydevex.RealNarrators.VideoSaving.Html5;
using Cydevex.RealNarrators.VideoTool.Mp4Box;
using Cydevex.RealNarrators.ViewModels;
using Cydevex.RealNarrators.ViewModels.Dictionary;
using Cydevex.RealNarrators.ViewModels.Dictionary.Hitachi;
using Cydevex.RealNarrators.ViewModels.Dictionary.HitachiSym;
using Cydevex.RealNarrators.ViewModels.Dictionary.Mute;
using Cydevex.RealNarrators.ViewModels.Dictionary.Sapi;
using Cydevex.RealNarrators.Views;
using Cydevex.RealNarrators.Views.Dictionary;
using Cydevex.RealNarrators.Views.Dictionary.Hitachi;
using Cydevex.RealNarrators.Views.Dictionary.HitachiSym;
using Cydevex.RealNarrators.Views.Dictionary.Mute;
using Cydevex.RealNarrators.Views.Dictionary.Sapi;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Null;
using Unity;
using Unity.Lifetime;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Ms;
using Cydevex.RealNarrators.Voices.SAPI;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.VideoTool;
using Cydevex.RealNarrators.ViewModels.Main;
using Unity.NLog;
using System.Windows.Controls;
using System.Windows;
using Cydevex.RealNarrators.MorphologicalAnalysis;
using System.Management;
using NLog;
using System.IO;
using System.Reflection;

namespace Cydevex.RealNarrators
{
    /// <summary>
    /// Static holder of the registration steps. It keeps no state of its own besides loggers, and
    /// every method acts on the container passed in.
    /// </summary>
    static class AppContainer
    {
        /// <summary>
        /// Used by RegisterTranslation to record which translation mode was registered.
        /// </summary>
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Adds the container extensions, so registrations made afterwards are resolved with these
        /// extensions active.
        /// </summary>
        public static void Initialize(IUnityContainer container)
        {
            // Adds the NLog integration from Unity.NLog, which lets the container supply NLog
            // loggers to the objects it builds.
            container.AddNewExtension<NLogExtension>();
            // Adds Unity's diagnostic extension, which makes the container report resolution
            // problems in more detail.
            container.AddExtension(new Unity.Diagnostic());
        }

        /// <summary>
        /// Register method for user registration mode.
        /// This method shuld be invoked after initialize method.
        /// </summary>
        /// <param name="container"> Dependency Injection container.</param>
        public static void ConfigureForUserRegistration(IUnityContainer container)
        {
            // Only this service is registered in this mode, as one shared instance per container.
            container.RegisterType<ActivationDialogService>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Register method for PowerPoint check mode.
        /// This method shuld be invoked after initialize method.
        /// </summary>
        /// <param name="container"> Dependency Injection container.</param>
        public static void ConfigureForPowerPointCheck(IUnityContainer container)
        {
            container.RegisterType<StartupTaskDialogService>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Register method for normal running mode.
        /// This method shuld be invoked after initialize method.
        /// This method shuld not be invoked before ConfigureForUserRegistration method.
        /// Because this method includes access to registry.
        /// </summary>
        /// <param name="container"> Dependency Injection container.</param>
        public static void Configure(IUnityContainer container)
        {
            // Settings come first, as ready-made instances. The Mssp and Wrt steps below run their
            // detection immediately during this call, not when a type is first resolved.
            RegisterSettings(container);
            // Chooses between real and empty speech-platform voice types by checking the machine's
            // uninstall registry entries. The choice is fixed in the container from then on.
            Mssp.RegisterMsspVoice(container);
            // Chooses between real and empty WinRT voice types by querying the operating system
            // version through WMI.
            Wrt.RegisterWrtVoice(container);

            // Type registrations are lazy, so a type registered in one step may depend on a type
            // registered in a later step, as long as every step finishes before the first Resolve.
            RegisterModels(container);
            RegisterViewModels(container);
            RegisterViews(container);
        }

        /// <summary>
        /// Registers existing Default objects, so every consumer gets the same settings instance
        /// and sees changes made through any other consumer.
        /// </summary>
        private static void RegisterSettings(IUnityContainer container)
        {
            container.RegisterInstance(Settings.Default);
            container.RegisterInstance(WindowSettings.Default);
            container.RegisterInstance(EditSettings.Default);
            // Settings objects are registered under both their concrete type and an interface,
            // with both pointing at the same Default instance. For example, resolving
            // IHitachiConfig and resolving HitachiVoiceConfig return the same reference.
            container.RegisterInstance<IHitachiConfig>(HitachiVoiceConfig.Default);
            container.RegisterInstance(HitachiVoiceConfig.Default);
            container.RegisterInstance(HitachiVoiceSettings.Default);
            container.RegisterInstance<IHitachiSetting>(HitachiVoiceSettings.Default);
            container.RegisterInstance(MsVoiceSettings.Default);
            container.RegisterInstance<IMsVoiceSettings>(MsVoiceSettings.Default);
            container.RegisterInstance(EncoderSettings.Default);
            container.RegisterInstance<IEncodingSetting>(EncoderSettings.Default);
            container.RegisterInstance(PlayerSettings.Default);
            container.RegisterInstance<IPlayerSetting>(PlayerSettings.Default);
            container.RegisterInstance(ApplicationSlideShowSettings.Default);
            container.RegisterInstance<IApplicationSlideShowSettings>(ApplicationSlideShowSettings.Default);
            container.RegisterInstance(RealTimeSlideShowSettings.Default);
            container.RegisterInstance<IRealTimeSlideShowSettings>(RealTimeSlideShowSettings.Default);
            container.RegisterInstance(EmbedSlideShowSettings.Default);
            container.RegisterInstance<IEmbedSlideShowSettings>(EmbedSlideShowSettings.Default);
            container.RegisterInstance(VideoSaveSettings.Default);
            container.RegisterInstance<IVideoSaveSettings>(VideoSaveSettings.Default);
            container.RegisterInstance(PpsxSaveSettings.Default);
            container.RegisterInstance<IPpsxSaveSettings>(PpsxSaveSettings.Default);
            container.RegisterInstance(VideoToolSettings.Default);
            container.RegisterInstance<IMp4BoxVideoJoinerSettings>(VideoToolSettings.Default);
            container.RegisterInstance(AzureSettings.Default);
            container.RegisterInstance<IAzureSettings>(AzureSettings.Default);
            container.RegisterInstance(CaptionSettings.Default);
            // CaptionSettings.Default is reachable under three keys: its own type, ISplitSettings
            // and SlideEditing.ICaptionSettings.
            container.RegisterInstance<ISplitSettings>(CaptionSettings.Default);
            container.RegisterInstance<SlideEditing.ICaptionSettings>(CaptionSettings.Default);
            container.RegisterInstance(MaAppSettings.Default);
            container.RegisterInstance<IMaAppProvider>(MaAppSettings.Default);
        }

        /// <summary>
        /// Registers the service layer in feature groups. A factory in one group may resolve a type
        /// that is registered by a later group, because factories only run at resolve time.
        /// </summary>
        private static void RegisterModels(IUnityContainer container)
        {
            // LogTarget.Instance already exists, so the container hands out that object rather
            // than constructing one.
            container.RegisterInstance<ILogTarget>(
                LogTarget.Instance, new ContainerControlledLifetimeManager());

            container.RegisterType<IDirectoryService, AppDirectories>(new ContainerControlledLifetimeManager());

            container.RegisterInstance<IDictionaryConfig>(
                DictionatyConfig.Default, new ContainerControlledLifetimeManager());

            // Some of these groups depend on each other. RegisterVoiceHitachi and
            // RegisterVoiceSapi forward interfaces to DictionaryService, VoiceSettingRewriter and
            // MsVoiceSplitter, which are registered later by RegisterDictionary,
            // RegisterVoicePlayback and RegisterTextProcessing.
            RegisterNotification(container);
            RegisterPptApp(container);
            RegisterPptx(container);
            RegisteFiles(container);
            RegisterSlideNotes(container);
            RegisterSlideEditing(container);
            RegisterVoice(container);
            RegisterVoiceHitachi(container);
            RegisterVoiceSapi(container);
            RegisterDictionary(container);
            RegisterVoicePlayback(container);
            RegisterAudio(container);
            RegisterTranslation(container);
            RegisterTag(container);
            RegisterTextProcessing(container);
            RegisterVideoTool(container);

            // The saving, presenting and dialog services come after the voice, audio, translation
            // and text-processing groups.
            RegisterAudioSave(container);
            RegisterPpsxSaving(container);
            RegisterVideoSaving(container);
            RegisterPresenting(container);
            RegisterTranslationSaving(container);
            RegisterDialog(container);
        }

        private static void RegisterNotification(IUnityContainer container)
        {
            // Each of these resolves to one shared instance, so every consumer receives the same
            // work lock and the same progress model.
            container.RegisterType<ExclusiveWorkLock>(new ContainerControlledLifetimeManager());
            container.RegisterType<ProgressModel>(new ContainerControlledLifetimeManager());
        }

        private static void RegisterPptApp(IUnityContainer container)
        {
            container.RegisterType<PptApplication>(new ContainerControlledLifetimeManager());
        }

        private static void RegisterPptx(IUnityContainer container)
        {
        }

        private static void RegisteFiles(IUnityContainer container)
        {
            // RnFileList is mapped to itself with a shared lifetime, so every resolve of
            // RnFileList returns the same list.
            container.RegisterType<RnFileList, RnFileList>(new ContainerControlledLifetimeManager());
            container.RegisterType<IFileOpenMessageBoxService,FileOpenMessageBoxService>(new ContainerControlledLifetimeManager());
            container.RegisterType<FileOpenService>(new ContainerControlledLifetimeManager());
            container.RegisterType<FileSelectionService>(new ContainerControlledLifetimeManager());
            container.RegisterType<SlideSelectionService>(new ContainerControlledLifetimeManager());
        }

        private static void RegisterSlideNotes(IUnityContainer container)
        {
            container.RegisterType<NotePlaybackService>(new ContainerControlledLifetimeManager());
            container.RegisterType<NoteEditService>(new ContainerControlledLifetimeManager());
        }

        private static void RegisterSlideEditing(IUnityContainer container)
        {
            container.RegisterType<SlideEditing.EmbedService>(new ContainerControlledLifetimeManager());
        }

        private static void RegisterVoice(IUnityContainer container)
        {
            container.RegisterType<VoiceService>(new ContainerControlledLifetimeManager());
            container.RegisterType<NullVoiceSynth>(new ContainerControlledLifetimeManager());
            container.RegisterType<MsVoiceSynthes>(new ContainerControlledLifetimeManager());
            container.RegisterType<AvailableLanguages>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Hitachi voice wiring. Concrete types are shared instances, and interfaces are forwarded
        /// to them by factories.
        /// </summary>
        private static void RegisterVoiceHitachi(IUnityContainer container)
        {
            container.RegisterType<HitachiVoiceInfo>(new ContainerControlledLifetimeManager());
            // The factory resolves the concrete HitachiVoiceInfo singleton, so IHitachiVoiceInfo
            // and HitachiVoiceInfo yield the same object.
            container.RegisterFactory<IHitachiVoiceInfo>(c => c.Resolve<HitachiVoiceInfo>());
            container.RegisterType<IHitVoiceSynth, HitVoiceSynth>(new ContainerControlledLifetimeManager());
            // DictionaryService is registered by RegisterDictionary, which runs later. Because the
            // factory only runs at resolve time, this order works.
            container.RegisterFactory<IHitachiDictionaryProvider>(c => c.Resolve<DictionaryService>());
            container.RegisterFactory<IHitachiSettingRewriter>(c => c.Resolve<VoiceSettingRewriter>());
            container.RegisterType<IHitachiSourceGenerater, HitachiSourceGenerator>(new ContainerControlledLifetimeManager());
        }

        private static void RegisterVoiceSapi(IUnityContainer container)
        {
            container.RegisterType<ISapiVoices, SapiVoices>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISapiVoiceSynth, SapiVoiceSynth>(new ContainerControlledLifetimeManager());
            // Resolves the same DictionaryService singleton that backs IHitachiDictionaryProvider,
            // so both voice engines use one dictionary service.
            container.RegisterFactory<IMsDictionaryProvider>(c => c.Resolve<DictionaryService>());
            // VoiceSettingRewriter, registered in RegisterVoicePlayback, likewise serves both
            // IHitachiSettingRewriter and IMsSettingRewriter as one instance.
            container.RegisterFactory<IMsSettingRewriter>(c => c.Resolve<VoiceSettingRewriter>());
            // MsVoiceSplitter is registered as a shared instance in RegisterTextProcessing, and
            // this factory exposes it as IMsSourceGenerator.
            container.RegisterFactory<IMsSourceGenerator>(c => c.Resolve<MsVoiceSplitter>());
        }

        private static void RegisterVoicePlayback(IUnityContainer container)
        {
            // Transient, unlike the shared services beside it, so every resolve builds a new
            // PlayingSettingsProvider.
            container.RegisterType<PlayingSettingsProvider>(new TransientLifetimeManager());
            container.RegisterType<VoiceSettingRewriter>(new ContainerControlledLifetimeManager());
            container.RegisterType<PlaybackService>(new ContainerControlledLifetimeManager());
        }

        private static void RegisterDictionary(IUnityContainer container)
        {
            container.RegisterType<DictionaryRegistrationService>(new ContainerControlledLifetimeManager());
            container.RegisterType<DictionaryService>(new ContainerControlledLifetimeManager());
        }

        private static void RegisterAudio(IUnityContainer container)
        {
            container.RegisterType<BgmPlaybackService>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Registers either the Azure or the empty translation implementations behind the same
        /// interfaces. Consumers resolve ITranslator, ITranslationLanguages and
        /// IAzureTranslationSourceFactory the same way in either mode.
        /// </summary>
        private static void RegisterTranslation(IUnityContainer container)
        {
            container.RegisterType<NetworkChecker>(new ContainerControlledLifetimeManager());

            // TranslationModule.EnableTranslation is read once here, and the resulting
            // implementations stay fixed in the container afterwards.
            if(!TranslationModule.EnableTranslation)
            {
                container.RegisterType<ITranslationLanguages, EmptyTranslationLanguages>(new ContainerControlledLifetimeManager());
                container.RegisterType<ITranslator, EmptyTranslator>(new ContainerControlledLifetimeManager());
                container.RegisterType<IAzureTranslationSourceFactory, EmptyTranslationSourceFactory>(new ContainerControlledLifetimeManager());
                container.RegisterType<TranslationDialogService>(new ContainerControlledLifetimeManager());
                // TranslationDialogService and TranslationDictionary are registered in each
                // branch, so the types that depend on them resolve in both modes.
                container.RegisterType<TranslationDictionary>(new ContainerControlledLifetimeManager());

                Logger.Debug("Translation module initialized Empty mode.");
            }
            else if(TranslationModule.EnableTranslation)
            {
                // AzureClient is registered only in this branch, for the Azure implementations
                // below.
                container.RegisterType<AzureClient>(new ContainerControlledLifetimeManager());
                container.RegisterType<ITranslationLanguages, AzureTranslationLanguages>(new ContainerControlledLifetimeManager());
                container.RegisterType<ITranslator, AzureTranslator>(new ContainerControlledLifetimeManager());
                container.RegisterType<IAzureTranslationSourceFactory, AzureTranslationSourceFactory>(new ContainerControlledLifetimeManager());
                container.RegisterType<TranslationDialogService>(new ContainerControlledLifetimeManager());
                container.RegisterType<TranslationDictionary>(new ContainerControlledLifetimeManager());

                Logger.Debug("Translation module initialized Product mode.");
            }
            else
            {
                container.RegisterType<ITranslationLanguages, EmptyTranslationLanguages>(new ContainerControlledLifetimeManager());
                container.RegisterType<ITranslator, EmptyTranslator>(new ContainerControlledLifetimeManager());
                container.RegisterType<IAzureTranslationSourceFactory, EmptyTranslationSourceFactory>(new ContainerControlledLifetimeManager());
                container.RegisterType<TranslationDialogService>(new ContainerControlledLifetimeManager());
                container.RegisterType<TranslationDictionary>(new ContainerControlledLifetimeManager());

                Logger.Debug("Translation module initialized Empty mode.");
            }
        }

        private static void RegisterTag(IUnityContainer container)
        {
            container.RegisterType<TagList>(new ContainerControlledLifetimeManager());
        }

        private static void RegisterTextProcessing(IUnityContainer container)
        {
            container.RegisterType<MsVoiceSplitter>(new ContainerControlledLifetimeManager());
            // ITextSplitter is served by RegexTextSplitter2 from the RegularExpression2 namespace,
            // as one shared instance.
            container.RegisterType<ITextSplitter, TextProcessing.SlideNote.RegularExpression2.RegexTextSplitter2>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Adds no container registration. It sets a static property instead.
        /// </summary>
        private static void RegisterVideoTool(IUnityContainer container)
        {
            // Mp4BoxLauncher gets its settings through this static property rather than from the
            // container. The value is the same VideoToolSettings.Default object that is registered
            // as IMp4BoxVideoJoinerSettings.
            Mp4BoxLauncher.Settings = VideoToolSettings.Default;
        }

        private static void RegisterAudioSave(IUnityContainer container)
        {
            container.RegisterType<AudioSaveDialogService>(new ContainerControlledLifetimeManager());
            container.RegisterType<AudioSavingService>(new ContainerControlledLifetimeManager());
        }

        private static void RegisterPpsxSaving(IUnityContainer container)
        {
            container.RegisterType<PpsxSavingService>(new ContainerControlledLifetimeManager());
            container.RegisterType<PpsxSaveDialogService>(new ContainerControlledLifetimeManager());
        }

        private static void RegisterVideoSaving(IUnityContainer container)
        {
            container.RegisterType<VideoSaveDialogService>(new ContainerControlledLifetimeManager());
            container.RegisterType<VideoSavingService>(new ContainerControlledLifetimeManager());
            // VideoSavingService is one shared instance, reachable under its own type, as
            // IVideoSavingService and as IHtml5SaveService.
            container.RegisterFactory<IVideoSavingService>(c => c.Resolve<VideoSavingService>());
            container.RegisterFactory<IHtml5SaveService>(c => c.Resolve<VideoSavingService>());
        }

        private static void RegisterPresenting(IUnityContainer container)
        {
            container.RegisterType<PresentingService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISlideShowCaptionService, SlideShowCaptionService>(new ContainerControlledLifetimeManager());
        }

        private static void RegisterTranslationSaving(IUnityContainer container)
        {
            container.RegisterType<TranslationSavingService>(new ContainerControlledLifetimeManager());
        }

        private static void RegisterDialog(IUnityContainer container)
        {
            container.RegisterType<EtcViewService>(new ContainerControlledLifetimeManager());
            // Registered through RegisterSingleton instead of a
            // ContainerControlledLifetimeManager. Within this container, it is still one instance
            // handed to every consumer.
            container.RegisterSingleton<EditSaveConfirmationService>();
            container.RegisterType<NotificationDialogService>(new ContainerControlledLifetimeManager());

            container.RegisterType<AppendixToolViewService>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// The shared view models keep their state between uses of their screens. The transient
        /// ones at the end are built anew on each resolve, so each dialog gets a fresh view model.
        /// </summary>
        private static void RegisterViewModels(IUnityContainer container)
        {
            container.RegisterType<AboutViewModel>(new TransientLifetimeManager());
            container.RegisterType<FilePropertyViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<MainViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<MenuViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<NotificationViewModel>(new ContainerControlledLifetimeManager());
        
            container.RegisterType<AboutViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<AppendixToolViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<ApplicationSlideShowSettingViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<CaptionSettingViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<EditAnimationListViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<EditBookmarkViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<EditSettingViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<EditTagInputViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<EditViewShareDocumentHolder>(new ContainerControlledLifetimeManager());
            container.RegisterType<EditViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<EditorViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<EncoderSettingViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<FileViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<HitachiVoiceSettingViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<MsVoiceSettingViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<PlayerSettingViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<PresentationSlideShowSettingViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<PpsxSaveSettingsViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<ProgressViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<RealTimeSlideShowSettingsViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<SaveSettingViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<SlideViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<TranslationViewModel>(new ContainerControlledLifetimeManager());

            // The dictionary entry editors and the import, caption, video joiner and
            // translation-saving view models are transient.
            container.RegisterType<DictionaryManagerViewModel>(new TransientLifetimeManager());
            container.RegisterType<HitachiEntryViewModel>(new TransientLifetimeManager());
            container.RegisterType<HitachiSymEntryViewModel>(new TransientLifetimeManager());
            container.RegisterType<SapiEntryViewModel>(new TransientLifetimeManager());
            container.RegisterType<MuteEntryViewModel>(new TransientLifetimeManager());
            container.RegisterType<ImportViewModel>(new TransientLifetimeManager());
            container.RegisterType<CaptionViewModel>(new TransientLifetimeManager());
            container.RegisterType<VideoJoinerViewModel>(new TransientLifetimeManager());
            container.RegisterType<TranslationSavingViewModel>(new TransientLifetimeManager());

        }

        /// <summary>
        /// MainView is one shared instance. The other views are transient, so each resolve creates
        /// a new view object with its own state.
        /// </summary>
        private static void RegisterViews(IUnityContainer container)
        {
            container.RegisterType<MainView>(new ContainerControlledLifetimeManager());
            container.RegisterType<AboutView>(new TransientLifetimeManager());
            container.RegisterType<NotificationView>(new TransientLifetimeManager());

            container.RegisterType<DictionaryDialogs>(new TransientLifetimeManager());
            container.RegisterType<DictionaryManagement>(new TransientLifetimeManager());
            container.RegisterType<HitachiEntryView>(new TransientLifetimeManager());
            container.RegisterType<HitachiSymEntryView>(new TransientLifetimeManager());
            container.RegisterType<SapiEntryView>(new TransientLifetimeManager());
            container.RegisterType<MuteEntryView>(new TransientLifetimeManager());
            container.RegisterType<ImportView>(new TransientLifetimeManager());
            container.RegisterType<HitachiSignView>(new TransientLifetimeManager());
            container.RegisterType<CaptionView>(new TransientLifetimeManager());
            container.RegisterType<VideoJoinerView>(new TransientLifetimeManager());
            container.RegisterType<TranslationSavingView>(new TransientLifetimeManager());
        }

        /// <summary>
        /// Picks the speech-platform voice implementation at configuration time. It uses a plugin
        /// assembly next to the executable when the runtime is installed, and the empty types
        /// otherwise.
        /// </summary>
        private static class Mssp
        {
            /// <summary>
            /// Logs failures from detection or assembly loading.
            /// </summary>
            private static readonly NLog.ILogger Logger = NLog.LogManager.GetCurrentClassLogger();

            /// <summary>
            /// Uses the non-generic RegisterType overload because the types are only known at
            /// runtime. The null name makes them the default registrations for the two interfaces.
            /// </summary>
            public static void RegisterMsspVoice(IUnityContainer container)
            {
                var (v, vsyn) = GetMsspType();
                container.RegisterType(typeof(IMsspVoices), v, null, new ContainerControlledLifetimeManager());
                container.RegisterType(typeof(IMsspVoiceSynth), vsyn, null, new ContainerControlledLifetimeManager());
            }

            /// <summary>
            /// Returns the voices type and the synth type as a pair. Any exception during detection
            /// or loading leads to the empty pair, so Configure carries on without the speech
            /// platform.
            /// </summary>
            private static (Type, Type) GetMsspType()
            {
                try
                {
                    // Detection runs first, so the plugin assembly is only loaded when the runtime
                    // appears to be installed.
                    if(IsMsspInstalled())
                    {
                        // Builds the assembly path from the folder of the running assembly.
                        // Assembly.LoadFile throws if the file cannot be loaded, and the catch
                        // below handles that.
                        var assembly = Assembly.LoadFile(Path.Combine(Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName, "Cydevex.RealNarrators.Voices.MSSP.dll"));
                        // Both types are looked up by their full names in the loaded assembly.
                        var v = assembly.GetType("Cydevex.RealNarrators.Voices.MSSP.MsspVoices");
                        var vsyn = assembly.GetType("Cydevex.RealNarrators.Voices.MSSP.MsspVoiceSynth");
                        return (v, vsyn);
                    }
                    else
                    {
                        var v = typeof(Voices.Ms.Empty.EmptyMsspVoices);
                        var vsyn = typeof(Voices.Ms.Empty.EmptyMsspVoiceSynth);
                        return (v, vsyn);
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged, and the empty types are returned so that startup
                    // continues.
                    Logger.Error(ex);

                    var v = typeof(Voices.Ms.Empty.EmptyMsspVoices);
                    var vsyn = typeof(Voices.Ms.Empty.EmptyMsspVoiceSynth);
                    return (v, vsyn);
                }
            }

            /// <summary>
            /// Scans the machine-wide uninstall entries for the speech-platform runtime. For
            /// example, an entry with a matching DisplayName and an integer VersionMajor of 11
            /// returns true. A VersionMajor of 10 does not count, and neither does a value that is
            /// not stored as an int.
            /// </summary>
            private static bool IsMsspInstalled()
            {
                var uninstallKeyPath = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
                // Reads under HKEY_LOCAL_MACHINE. Any exception while reading the registry
                // propagates to GetMsspType, which falls back to the empty types.
                using (var key = Registry.LocalMachine.OpenSubKey(uninstallKeyPath))
                {
                    foreach (var skname in key.GetSubKeyNames())
                    {
                        // Each subkey is opened and disposed in turn, and the scan returns at the
                        // first qualifying entry.
                        using(var sk = key.OpenSubKey(skname))
                        {
                            var name = sk.GetValue("DisplayName");
                            // Calling Equals on the literal compares the value as a string. A
                            // missing DisplayName (null) or a value that is not a string compares
                            // unequal.
                            if("Microsoft Server Speech Platform Runtime (x86)".Equals(name))
                            {
                                var v = sk.GetValue("VersionMajor");
                                // The pattern match accepts only a value that the registry returns
                                // as an int, such as a DWORD.
                                if (v is int version)
                                {
                                    const int minimumVersion = 11;
                                    if (version >= minimumVersion)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }

                // No matching entry with a high enough major version was found.
                return false;
            }
        }

        /// <summary>
        /// Follows the same pattern as Mssp for the WinRT voice implementation, but detects support
        /// from the OS version instead of the registry.
        /// </summary>
        private static class Wrt
        {
            private static readonly NLog.ILogger Logger = NLog.LogManager.GetCurrentClassLogger();

            /// <summary>
            /// Registers the chosen types as default, shared registrations for IWrtVoices and
            /// IWrtVoiceSynth.
            /// </summary>
            public static void RegisterWrtVoice(IUnityContainer container)
            {
                var (v, vsyn) = GetWrtType();
                container.RegisterType(typeof(IWrtVoices), v, null, new ContainerControlledLifetimeManager());
                container.RegisterType(typeof(IWrtVoiceSynth), vsyn, null, new ContainerControlledLifetimeManager());
            }

            /// <summary>
            /// Returns the real WinRT types when the OS qualifies and the assembly loads.
            /// Otherwise, or on any exception, it returns the empty types.
            /// </summary>
            private static (Type, Type) GetWrtType()
            {
                try
                {
                    if (WinRtAvailable())
                    {
                        // Loads the plugin from the folder of the running assembly, as the Mssp
                        // path does.
                        var assembly = Assembly.LoadFile(Path.Combine(Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName, "Cydevex.RealNarrators.Voices.WRT.dll"));
                        var v = assembly.GetType("Cydevex.RealNarrators.Voices.WRT.WrtVoices");
                        var vsyn = assembly.GetType("Cydevex.RealNarrators.Voices.WRT.WrtVoiceSynth");
                        return (v, vsyn);
                    }
                    else
                    {
                        var v = typeof(Voices.Ms.Empty.EmptyWrtVoices);
                        var vsyn = typeof(Voices.Ms.Empty.EmptyWrtVoiceSynth);
                        return (v, vsyn);
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged, and the empty types keep startup going.
                    Logger.Error(ex);

                    var v = typeof(Voices.Ms.Empty.EmptyWrtVoices);
                    var vsyn = typeof(Voices.Ms.Empty.EmptyWrtVoiceSynth);
                    return (v, vsyn);
                }
            }

            /// <summary>
            /// Reports whether the OS is a workstation edition at version 6.3 or later, using WMI's
            /// Win32_OperatingSystem class.
            /// </summary>
            private static bool WinRtAvailable()
            {
                var mos = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
                var obs = mos.Get();

                // Returns on the first object that reads and parses. If an object throws, the
                // error is logged and the next object is tried.
                foreach (var ob in obs)
                {
                    try
                    {
                        // Version is a dotted string such as "10.0.19045", which is parsed below
                        // into a System.Version.
                        var ver = ob["Version"].ToString();
                        // In WMI, ProductType 1 means a workstation, 2 a domain controller and 3 a
                        // server.
                        var tp = (uint)ob["ProductType"];

                        var os = new Version(ver);

                        // Version(6, 3) leaves build and revision undefined, so any 6.3.x, such as
                        // 6.3.9600, compares as greater or equal. 6.2.9200 compares smaller
                        // because its minor part is 2.
                        var min = new Version(6, 3);
                        // For example, 10.0.19045 with ProductType 1 gives true, and the same
                        // version with ProductType 3 gives false.
                        return os >= min
                            && tp == 1;
                    }
                    catch (Exception ex)
                    {
                        // Logs the error and continues with the next object.
                        NLog.LogManager.GetCurrentClassLogger().Error(ex);
                    }
                }

                // No object gave a usable answer, so WinRT voices are treated as unavailable.
                return false;
            }
        }
    }
}
