/*
 * Backs a dialog for choosing where the Hitachi voice files live. A source type and a path, seeded
 * from saved settings, feed one combined directory. From that directory the V4 and V3 data folders
 * and DLL paths are derived, and each is checked for existence, so every display value and flag
 * recomputes when either input changes. Continue is enabled only when each required version has
 * both its folder and its DLL present. Continue, NoVoice and Cancel each end by requesting the
 * window to close; the first two set LaunchOption before doing so.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.IO;
using Cydevex.RealNarrators.Voices.Hitachi;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;

namespace Cydevex.RealNarrators.ViewModels
{
    internal sealed class HitachiVoiceSelectionViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Saved defaults, read once in the constructor. They seed the editable inputs and supply
        /// the V4 and V3 sub-paths, and nothing in this class writes to them.
        /// </summary>
        private readonly Cydevex.RealNarrators.Properties.HitachiVoiceConfig _hitachiVoiceSettings;
        private readonly NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Owns every reactive property and command created in the constructor, so one Dispose call
        /// tears down all their subscriptions.
        /// </summary>
        private readonly CompositeDisposable _d = new CompositeDisposable();

        public ReactiveProperty<FileSourceType> FileSource { get; }
        public ReactiveProperty<string> SelectedPath { get; }

        public ReadOnlyReactiveProperty<string> HitachiDirectory { get; }
        public ReadOnlyReactiveProperty<bool> HitachiDirectoryOk { get; }

        // V4
        public bool NeedV4 { get; }
        public ReadOnlyReactiveProperty<string> V4Directory { get; }
        public ReadOnlyReactiveProperty<bool> V4DirectoryOk { get; }
        public ReadOnlyReactiveProperty<string> V4Dll { get; }
        public ReadOnlyReactiveProperty<bool> V4DllOk { get; }

        // V3
        public bool NeedV3 { get; }
        public ReadOnlyReactiveProperty<string> V3Directory { get; }
        public ReadOnlyReactiveProperty<bool> V3DirectoryOk { get; }
        public ReadOnlyReactiveProperty<string> V3Dll { get; }
        public ReadOnlyReactiveProperty<bool> V3DllOk { get; }

        public ReactiveCommand ToRelative { get; }

        public ReactiveCommand Select { get; }
        public ReactiveCommand Reset { get; }
        public ReactiveCommand NoVoice { get; }
        public ReactiveCommand Continue { get; }
        public ReactiveCommand Cancel { get; }

        public FileSourceType[] FileSources { get; }
            = EnumHelper.GetValues<FileSourceType>().ToArray();

        public Cydevex.RealNarrators.Behavior.WindowCloseRequester WindowCloseRequester { get; }
            = new Cydevex.RealNarrators.Behavior.WindowCloseRequester();

        /// <summary>
        /// Starts as the default value, with Continue and NoVoice both false. Only OnNoVoice and
        /// OnContinue assign it here, so a cancelled dialog leaves it unchanged.
        /// </summary>
        public HitachiVoiceLaunchOption LaunchOption { get; set; }

        public HitachiVoiceSelectionViewModel()
        {
            // とりあえずデフォルト読む
            this._hitachiVoiceSettings = Cydevex.RealNarrators.Properties.HitachiVoiceConfig.Default;

            // 編集中設定値
            this.FileSource = new ReactiveProperty<FileSourceType>(_hitachiVoiceSettings.HitachiFileSource)
                .AddTo(_d);
            this.SelectedPath = new ReactiveProperty<string>(_hitachiVoiceSettings.HitachiDirectory)
                .AddTo(_d);

            // UI表示用
            this.HitachiDirectory = FileSource
                .CombineLatest(SelectedPath, (type, s) => FileSourceTypeHelper.Combine(type, s))
                .ToReadOnlyReactiveProperty()
                .AddTo(_d);
            // Existence is checked only when the combined path changes. A folder created or
            // removed afterwards is not noticed until the source or the path is edited again.
            this.HitachiDirectoryOk = HitachiDirectory
                .Select(x => Directory.Exists(x))
                .ToReadOnlyReactiveProperty()
                .AddTo(_d);

            // V4
            this.NeedV4 = Cydevex.RealNarrators.Voices.Hitachi.HitachiInstall.RequireV4();
            // Each data and DLL path is a fixed sub-path from the settings joined onto the
            // combined directory, and each gets its own existence flag below.
            this.V4Directory = HitachiDirectory
                .Select(x => Path.Combine(x, _hitachiVoiceSettings.V4DataPath))
                .ToReadOnlyReactiveProperty()
                .AddTo(_d);
            this.V4DirectoryOk = V4Directory
                .Select(s => Directory.Exists(s))
                .ToReadOnlyReactiveProperty()
                .AddTo(_d);
            this.V4Dll = HitachiDirectory
                .Select(x => Path.Combine(x, _hitachiVoiceSettings.V4DllPath))
                .ToReadOnlyReactiveProperty()
                .AddTo(_d);
            this.V4DllOk = V4Dll
                .Select(s => File.Exists(s))
                .ToReadOnlyReactiveProperty()
                .AddTo(_d);

            // V3
            this.NeedV3 = Cydevex.RealNarrators.Voices.Hitachi.HitachiInstall.RequireV3();
            this.V3Directory = HitachiDirectory
                .Select(x => Path.Combine(x, _hitachiVoiceSettings.V3DataPath))
                .ToReadOnlyReactiveProperty()
                .AddTo(_d);
            this.V3DirectoryOk = V3Directory
                .Select(s => Directory.Exists(s))
                .ToReadOnlyReactiveProperty()
                .AddTo(_d);
            this.V3Dll = HitachiDirectory
                .Select(x => Path.Combine(x, _hitachiVoiceSettings.V3DllPath))
                .ToReadOnlyReactiveProperty()
                .AddTo(_d);
            this.V3DllOk = V3Dll
                .Select(s => File.Exists(s))
                .ToReadOnlyReactiveProperty()
                .AddTo(_d);

            // Executable only while the source is relative to a known base directory, because
            // AbsoluteDir has no base to strip.
            this.ToRelative = FileSource
                .Select(x => x != FileSourceType.AbsoluteDir)
                .ToReactiveCommand()
                .WithSubscribe(OnToRelative)
                .AddTo(_d);

            this.Select = new ReactiveCommand()
                .WithSubscribe(OnSelect)
                .AddTo(_d);

            this.Reset = new ReactiveCommand()
                .WithSubscribe(OnReset)
                .AddTo(_d);

            this.NoVoice = new ReactiveCommand()
                .WithSubscribe(OnNoVoice)
                .AddTo(_d);

            // OKボタン実行可否
            var okV4 = V4DirectoryOk.CombineLatest(V4DllOk, (dir, dll) => dir && dll)
                .Select(x => x || !NeedV4);
            var okV3 = V3DirectoryOk.CombineLatest(V3DllOk, (dir, dll) => dir && dll)
                .Select(x => x || !NeedV3);

            // okV4 and okV3 are true when that version's folder and DLL both exist, or when that
            // version is not required. For example, with NeedV4 true, the V4 folder present and
            // its DLL missing, okV4 is false, so Continue stays disabled whatever V3 reports. With
            // NeedV3 false, okV3 is always true.
            this.Continue = new[] { okV4, okV3 }.CombineLatestValuesAreAllTrue()
                .ToReactiveCommand()
                .WithSubscribe(OnContinue)
                .AddTo(_d);

            this.Cancel = new ReactiveCommand()
                .WithSubscribe(OnCancel)
                .AddTo(_d);

            // Rewrites SelectedPath relative to the base directory of the current source, but only
            // when the path lies under that base. Otherwise, and for AbsoluteDir, the path is left
            // as it is. A changed value flows through HitachiDirectory and all the checks derived
            // from it.
            void OnToRelative()
            {
                switch (FileSource.Value)
                {
                    case FileSourceType.AppDir:
                        if (PathEx.IsUnderPath(SelectedPath.Value, DirectoryService.ExeDirectory.FullName))
                        {
                            SelectedPath.Value = PathEx.GetRelativePath(SelectedPath.Value, DirectoryService.ExeDirectory.FullName);
                        }
                        break;

                    case FileSourceType.RoamingDir:
                        if (PathEx.IsUnderPath(SelectedPath.Value, DirectoryService.RoamingDirectory.FullName))
                        {
                            SelectedPath.Value = PathEx.GetRelativePath(SelectedPath.Value, DirectoryService.RoamingDirectory.FullName);
                        }
                        break;

                    case FileSourceType.LocalDir:
                        if (PathEx.IsUnderPath(SelectedPath.Value, DirectoryService.LocalDirectory.FullName))
                        {
                            SelectedPath.Value = PathEx.GetRelativePath(SelectedPath.Value, DirectoryService.LocalDirectory.FullName);
                        }
                        break;

                    case FileSourceType.AbsoluteDir:
                        break;
                }
            }

            async void OnSelect()
            {
                // Opens the folder picker in the base directory of the current source; lg yields
                // null for AbsoluteDir.
                var currentPath = lg(FileSource.Value);

                var newPath = await Cydevex.RealNarrators.Services.CommonOpenFileDialogBuilder
                    .CreateSelectFolder()
                    .AddInitialDirectory(currentPath)
                    .SelectFolder().ConfigureAwait(false);

                // A cancelled or blank pick keeps the previous path. A picked path is stored as it
                // is, without changing FileSource, and ToRelative can shorten it afterwards.
                if (!string.IsNullOrWhiteSpace(newPath))
                {
                    this.SelectedPath.Value = newPath;
                }
            }

            void OnReset()
            {
                // Restores the LocalDir source with the relative path voice. Each assignment
                // triggers a recompute of the combined directory and its checks.
                FileSource.Value = FileSourceType.LocalDir;
                SelectedPath.Value = "voice";
            }

            void OnNoVoice()
            {
                // Goes on without voices. Unlike Continue, this is not gated on the directory
                // checks.
                LaunchOption = new HitachiVoiceLaunchOption(true, true);
                WindowCloseRequester.Request();
            }

            void OnContinue()
            {
                LaunchOption = new HitachiVoiceLaunchOption(true, false);
                WindowCloseRequester.Request();
            }

            void OnCancel()
            {
                // Closes without touching LaunchOption, so its Continue stays false unless it was
                // set earlier.
                WindowCloseRequester.Request();
            }
        }

        public void Dispose()
        {
            _d?.Dispose();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Maps a source type to the full path of its base directory. AbsoluteDir, like any other
        /// value, falls to the default and returns null.
        /// </summary>
        internal static string lg(FileSourceType fs)
        {
            switch (fs)
            {
                case FileSourceType.AppDir:
                    return DirectoryService.ExeDirectory.FullName;
                case FileSourceType.RoamingDir:
                    return DirectoryService.RoamingDirectory.FullName;
                case FileSourceType.LocalDir:
                    return DirectoryService.LocalDirectory.FullName;
                default:
                    return null;
            }
        }
    }
}
