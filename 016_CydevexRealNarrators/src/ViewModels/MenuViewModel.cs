/*
 * The main window's menu and the file list's context menu, built from MenuItemSource with the
 * MainView_MenuItem* texts. Each item calls the service that does the job: opening files, folders
 * and playlists, reload/remove/clear, saving audio, video and PPSX (per file, per slide or for a
 * slide range, as exclusive work with progress), the file's properties, PowerPoint and Explorer,
 * slide shows, the log, the program's folders, help, the Azure key and exit. File commands act
 * on the file passed as the command parameter, else on the selected file.
 */
using System;
using System.IO;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.AudioSaving;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.PpsxSaving;
using Cydevex.RealNarrators.Presenting;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.VideoSaving;
using Unity;

namespace Cydevex.RealNarrators.ViewModels
{
    /// <summary>
    /// The class builds two menu trees from commands made through Work, WorkOnFile and Always, and
    /// every command goes into d.
    /// </summary>
    internal class MenuViewModel : IDisposable
    {
        private readonly RnFileList _fileList;
        private readonly FileOpenService _fileOpenService;
        private readonly FileSelectionService _fileSelectionService;
        private readonly IFileOpenMessageBoxService _fileOpenMessageBoxService;
        private readonly AudioSaveDialogService _audioSaveDialogService;
        private readonly AudioSavingService _audioSavingService;
        private readonly VideoSaveDialogService _videoSaveDialogService;
        private readonly IVideoSavingService _videoSavingService;
        private readonly VideoSaveSettings _videoSaveSettings;
        private readonly CaptionSettings _captionSettings;
        private readonly PpsxSaveDialogService _ppsxSaveDialogService;
        private readonly PpsxSavingService _ppsxSavingService;
        private readonly PpsxSaveSettings _ppsxSaveSettings;
        private readonly EtcViewService _etcViewService;
        private readonly PresentingService _presentingService;
        private readonly NotificationDialogService _notificationDialogService;
        private readonly AzureKeyDialogService _azureKeyDialogService;
        /// <summary>
        /// The work lock gates every Work command through NoWork. Run also starts each save or
        /// slide show under it, which is what the progress panel's Abort cancels.
        /// </summary>
        private readonly ExclusiveWorkLock _workLock;
        /// <summary>
        /// Run registers each job's RnProgress here, and the progress panel reads this model.
        /// </summary>
        private readonly ProgressModel _progressModel;
        private readonly ILogger _logger;
        /// <summary>
        /// d collects every command built by Work and Always, including those made each time a
        /// submenu method is called.
        /// </summary>
        private readonly CompositeDisposable d = new CompositeDisposable();

        [InjectionConstructor]
        public MenuViewModel(
            RnFileList fileList,
            FileOpenService fileOpenService,
            FileSelectionService fileSelectionService,
            IFileOpenMessageBoxService fileOpenMessageBoxService,
            AudioSaveDialogService audioSaveDialogService,
            AudioSavingService audioSavingService,
            VideoSaveDialogService videoSaveDialogService,
            IVideoSavingService videoSavingService,
            VideoSaveSettings videoSaveSettings,
            CaptionSettings captionSettings,
            PpsxSaveDialogService ppsxSaveDialogService,
            PpsxSavingService ppsxSavingService,
            PpsxSaveSettings ppsxSaveSettings,
            EtcViewService etcViewService,
            PresentingService presentingService,
            NotificationDialogService notificationDialogService,
            AzureKeyDialogService azureKeyDialogService,
            ExclusiveWorkLock workLock,
            ProgressModel progressModel,
            ILogger logger)
        {
            _fileList = fileList;
            _fileOpenService = fileOpenService;
            _fileSelectionService = fileSelectionService;
            _fileOpenMessageBoxService = fileOpenMessageBoxService;
            _audioSaveDialogService = audioSaveDialogService;
            _audioSavingService = audioSavingService;
            _videoSaveDialogService = videoSaveDialogService;
            _videoSavingService = videoSavingService;
            _videoSaveSettings = videoSaveSettings;
            _captionSettings = captionSettings;
            _ppsxSaveDialogService = ppsxSaveDialogService;
            _ppsxSavingService = ppsxSavingService;
            _ppsxSaveSettings = ppsxSaveSettings;
            _etcViewService = etcViewService;
            _presentingService = presentingService;
            _notificationDialogService = notificationDialogService;
            _azureKeyDialogService = azureKeyDialogService;
            _workLock = workLock;
            _progressModel = progressModel;
            _logger = logger;

            // The dialog's result goes to OpenFiles, which drops null and empty paths. If nothing
            // usable is chosen, nothing opens.
            var openFile = Work(async _ => await OpenFiles(await PptFileDialogService.SelectFile()));
            // The single chosen folder is wrapped in a one-element array. A null or empty result
            // is filtered out in OpenFiles and opens nothing.
            var openFolder = Work(async _ => await OpenFiles(new[] { await PptFileDialogService.SelectFolder() }));
            var readPlaylist = Work(async _ => await ReadPlaylist());
            var savePlaylist = Work(async _ => await SavePlaylist());
            // Reload and Remove act only after the user confirms in the message box.
            var reload = WorkOnFile(f => { if (_fileOpenMessageBoxService.ConfirmReload(f)) _fileOpenService.Reload(f); });
            var delete = WorkOnFile(f => { if (_fileOpenMessageBoxService.ConfirmRemove(f)) _fileList.Remove(f); });
            // Clear ignores its parameter and empties the list without asking.
            var clear = Work(_ => _fileList.Clear());
            // Work takes an Action, so this async lambda runs as async void. The command handler
            // returns at the first await, and the rest finishes on its own.
            var showProperty = WorkOnFile(async f => await _etcViewService.ShowProperty(f));
            var openPowerPoint = WorkOnFile(_etcViewService.OpenPowerPoint);
            var openExplorer = WorkOnFile(_etcViewService.OpenExplorer);

            // The main menu has four top menus: File, Control, Folders and Help. The Exit, log,
            // folder and help items use Always, so they stay enabled during exclusive work.
            MainMenu = new ReactiveCollection<MenuItemSource>
            {
                new MenuItemSource(Resources.MainView_MenuItemFile, new ReactiveCollection<MenuItemSource>
                {
                    new MenuItemSource(Resources.MainView_MenuItemOpenFile, openFile),
                    new MenuItemSource(Resources.MainView_MenuItemOpenFolder, openFolder),
                    new MenuItemSource(Resources.MainView_MenuItemReadPlaylist, readPlaylist),
                    new MenuItemSource(Resources.MainView_MenuItemSavePlaylist, savePlaylist, CommandParameterType.RnFileList),
                    new MenuItemSource(Resources.MainView_MenuItemReload, reload, CommandParameterType.RnFile),
                    new MenuItemSource(Resources.MainView_MenuItemDelete, delete, CommandParameterType.RnFile),
                    new MenuItemSource(Resources.MainView_MenuItemClear, clear, CommandParameterType.RnFileList),
                    SaveAudioMenu(),
                    SaveVideoMenu(),
                    SavePpsxMenu(),
                    new MenuItemSource(Resources.MainView_MenuItemShowProperty, showProperty, CommandParameterType.RnFile),
                    new MenuItemSource(Resources.MainView_MenuItemOpenPowerPoint, openPowerPoint, CommandParameterType.RnFile),
                    new MenuItemSource(Resources.MainView_MenuItemOpenExplorer, openExplorer, CommandParameterType.RnFile),
                    new MenuItemSource(Resources.MainView_MenuItemExit, Always(_ => Application.Current?.MainWindow?.Close())),
                }),
                new MenuItemSource(Resources.MainView_MenuItemControl, new ReactiveCollection<MenuItemSource>
                {
                    StartMenu(),
                    new MenuItemSource(Resources.MainView_MenuItemLog, Always(_ => _notificationDialogService.Open())),
                }),
                new MenuItemSource(Resources.MainView_MenuItemFolders, new ReactiveCollection<MenuItemSource>
                {
                    new MenuItemSource(Resources.MainView_MenuItemOpenExeFolder, Always(_ => _etcViewService.OpenExeFolder())),
                    new MenuItemSource(Resources.MainView_MenuItemOpenRoamingFolder, Always(_ => _etcViewService.OpenRoamingFolder())),
                    new MenuItemSource(Resources.MainView_MenuItemOpenLocalFolder, Always(_ => _etcViewService.OpenLocalFolder())),
                    new MenuItemSource(Resources.MainView_MenuItemOpenTempFolder, Always(_ => _etcViewService.OpenTempFolder())),
                }),
                new MenuItemSource(Resources.MainView_MenuItemHelp, new ReactiveCollection<MenuItemSource>
                {
                    new MenuItemSource(Resources.MainView_MenuItemShowHelp, Always(_ => _etcViewService.ShowHelp())),
                    new MenuItemSource(Resources.MainView_MenuItemShowVersion, Always(_ => _etcViewService.ShowVersion())),
                    new MenuItemSource(Resources.MainView_MenuItemShowWebsite, Always(_ => _etcViewService.ShowWebsite())),
                    new MenuItemSource(Resources.MainView_MenuItemShowAzureKey, Always(async _ => await _azureKeyDialogService.ShowAsync())),
                }),
            };

            // The context menu reuses the same reload, delete, clear and file-view command
            // instances as the main menu. The save and start submenus are built again, which
            // creates a second set of commands.
            FileContextMenu = new ReactiveCollection<MenuItemSource>
            {
                new MenuItemSource(Resources.MainView_MenuItemReload, reload, CommandParameterType.RnFile),
                new MenuItemSource(Resources.MainView_MenuItemDelete, delete, CommandParameterType.RnFile),
                new MenuItemSource(Resources.MainView_MenuItemClear, clear, CommandParameterType.RnFileList),
                SaveAudioMenu(),
                SaveVideoMenu(),
                SavePpsxMenu(),
                StartMenu(),
                new MenuItemSource(Resources.MainView_MenuItemShowProperty, showProperty, CommandParameterType.RnFile),
                new MenuItemSource(Resources.MainView_MenuItemOpenPowerPoint, openPowerPoint, CommandParameterType.RnFile),
                new MenuItemSource(Resources.MainView_MenuItemOpenExplorer, openExplorer, CommandParameterType.RnFile),
            };
        }

        public ReactiveCollection<MenuItemSource> MainMenu { get; }

        public ReactiveCollection<MenuItemSource> FileContextMenu { get; }

        /// <summary>
        /// Each call makes new commands. Each save asks for a target first, and the save runs only
        /// if a non-empty path came back.
        /// </summary>
        private MenuItemSource SaveAudioMenu() => new MenuItemSource(Resources.MainView_MenuItemSaveAudio, new ReactiveCollection<MenuItemSource>
        {
            new MenuItemSource(Resources.MainView_MenuItemSaveAudioFile, WorkOnFile(async f =>
            {
                // The save dialog is given the presentation's path; a null or empty result ends
                // the command without saving.
                var path = await _audioSaveDialogService.SelectAudioPath(f.FullPath);
                if (!string.IsNullOrEmpty(path))
                    await RunSave(Resources.MainView_MenuItemSaveAudioFile, (p, t) => _audioSavingService.SaveAudio(new AudioSave(f, new FileInfo(path)), p, t));
            }), CommandParameterType.RnFile),
            new MenuItemSource(Resources.MainView_MenuItemSaveAudioPerSlide, WorkOnFile(async f =>
            {
                var path = await _audioSaveDialogService.SelectAudioFolderPath();
                if (!string.IsNullOrEmpty(path))
                    await RunSave(Resources.MainView_MenuItemSaveAudioPerSlide, (p, t) => _audioSavingService.SaveAudioPerSlide(new AudioSavePerSlide(f, new DirectoryInfo(path)), p, t));
            }), CommandParameterType.RnFile),
            new MenuItemSource(Resources.MainView_MenuItemSaveAudioRange, WorkOnFile(async f =>
            {
                var range = await _audioSaveDialogService.SelectSlideRange(f);
                // The slide range is asked for first. If it is null, the path dialog is skipped
                // and path stays null, so nothing is saved.
                var path = range == null ? null : await _audioSaveDialogService.SelectAudioPath(f.FullPath);
                if (!string.IsNullOrEmpty(path))
                    await RunSave(Resources.MainView_MenuItemSaveAudioRange, (p, t) => _audioSavingService.SaveAudioRange(new AudioSaveRange(range, new FileInfo(path)), p, t));
            }), CommandParameterType.RnFile),
        });

        /// <summary>
        /// Video saving follows the same steps as audio, passing the shared video and caption
        /// settings to every save.
        /// </summary>
        private MenuItemSource SaveVideoMenu() => new MenuItemSource(Resources.MainView_MenuItemSaveVideo, new ReactiveCollection<MenuItemSource>
        {
            new MenuItemSource(Resources.MainView_MenuItemSaveVideo, WorkOnFile(async f =>
            {
                var path = await _videoSaveDialogService.SelectVideoPath(f.FullPath);
                if (!string.IsNullOrEmpty(path))
                    await RunSave(Resources.MainView_MenuItemSaveVideo, (p, t) => _videoSavingService.SaveVideoPerFile(f, new FileInfo(path), _videoSaveSettings, _captionSettings, p, t));
            }), CommandParameterType.RnFile),
            new MenuItemSource(Resources.MainView_MenuItemSaveVideoPerSlide, WorkOnFile(async f =>
            {
                var path = await _videoSaveDialogService.SelectVideoFolderPath();
                if (!string.IsNullOrEmpty(path))
                    await RunSave(Resources.MainView_MenuItemSaveVideoPerSlide, (p, t) => _videoSavingService.SaveVideoPerSlide(f, new DirectoryInfo(path), _videoSaveSettings, _captionSettings, p, t));
            }), CommandParameterType.RnFile),
            new MenuItemSource(Resources.MainView_MenuItemSaveVideoRange, WorkOnFile(async f =>
            {
                var range = await _videoSaveDialogService.SelectSlideRange(f);
                // The order is the same as for the audio range: no range means no path dialog and
                // no save.
                var path = range == null ? null : await _videoSaveDialogService.SelectVideoPath(f.FullPath);
                if (!string.IsNullOrEmpty(path))
                    await RunSave(Resources.MainView_MenuItemSaveVideoRange, (p, t) => _videoSavingService.SaveVideoRange(range, new FileInfo(path), _videoSaveSettings, _captionSettings, p, t));
            }), CommandParameterType.RnFile),
        });

        private MenuItemSource SavePpsxMenu() => new MenuItemSource(Resources.MainView_MenuItemSavePpsx, new ReactiveCollection<MenuItemSource>
        {
            new MenuItemSource(Resources.MainView_MenuItemSavePpsxWoPass, WorkOnFile(async f =>
            {
                // The PPSX path dialog is called synchronously, unlike the audio and video
                // dialogs.
                var path = _ppsxSaveDialogService.SelectPpsxPath(f.FullPath);
                if (!string.IsNullOrEmpty(path))
                    await RunSave(Resources.MainView_MenuItemSavePpsxWoPass, (p, t) => _ppsxSavingService.SavePpsx(new PpsxSaveRequest(f, new FileInfo(path), _ppsxSaveSettings), p, t));
            }), CommandParameterType.RnFile),
            new MenuItemSource(Resources.MainView_MenuItemSavePpsxWithPass, WorkOnFile(async f =>
            {
                // A null password is passed on as an empty string.
                var (path, pass) = _ppsxSaveDialogService.SelectPpsxPathPass(f.FullPath);
                if (!string.IsNullOrEmpty(path))
                    await RunSave(Resources.MainView_MenuItemSavePpsxWithPass, (p, t) => _ppsxSavingService.SavePpsxPass(new PpsxWithPasswordSaveRequest(f, new FileInfo(path), pass ?? "", _ppsxSaveSettings), p, t));
            }), CommandParameterType.RnFile),
        });

        /// <summary>
        /// The slide show starts go through RunSave, so each runs as exclusive work with progress
        /// and can be aborted like a save.
        /// </summary>
        private MenuItemSource StartMenu() => new MenuItemSource(Resources.MainView_MenuItemStart, new ReactiveCollection<MenuItemSource>
        {
            new MenuItemSource(Resources.FileView_ButtonStartFirstContent, Work(async _ => await RunSave(Resources.FileView_ButtonStartFirstContent, _presentingService.StartFirst))),
            new MenuItemSource(Resources.FileView_ButtonStartCurrentContent, Work(async _ => await RunSave(Resources.FileView_ButtonStartCurrentContent, _presentingService.StartCurrent))),
            new MenuItemSource(Resources.FileView_ButtonStartSingleContent, Work(async _ => await RunSave(Resources.FileView_ButtonStartSingleContent, _presentingService.StartSingle))),
            new MenuItemSource(Resources.FileView_ButtonStartManualContent, Work(async _ => await RunSave(Resources.FileView_ButtonStartManualContent, _presentingService.StartManual))),
            new MenuItemSource(Resources.FileView_ButtonStartAllContent, Work(async _ => await RunSave(Resources.FileView_ButtonStartAllContent, _presentingService.StartAll))),
        });

        private async Task OpenFiles(string[] paths)
        {
            // A null array counts as empty, and null or empty entries are removed. For example,
            // {"a.pptx", null, ""} becomes {"a.pptx"}, and an all-empty selection opens nothing.
            paths = Array.FindAll(paths ?? new string[0], x => !string.IsNullOrEmpty(x));
            if (paths.Length > 0)
                await _fileOpenService.OpenFileAsync(paths);
        }

        private async Task ReadPlaylist()
        {
            // A null or empty path from the dialog reads no playlist.
            var path = await PptFileDialogService.ReadPlaylist();
            if (!string.IsNullOrEmpty(path))
                await _fileOpenService.ReadPlaylist(path);
        }

        private async Task SavePlaylist()
        {
            // Saving a playlist writes synchronously once a non-empty path is chosen.
            var path = await PptFileDialogService.SavePlaylist();
            if (!string.IsNullOrEmpty(path))
                _fileOpenService.SavePlaylist(path);
        }

        /// <summary>Runs a job as the exclusive work, its progress shown, cancelled by the progress panel.</summary>
        private async Task RunSave<T>(string description, Func<IProgress<ProgressData>, CancellationToken, Task<T>> work)
        {
            // The job's result is boxed to object so it can share Run, then logged with the
            // description. A cancelled or failed job logs null.
            _logger.Info("{0}: {1}", description, await Run(description, async (p, t) => (object)await work(p, t)));
        }

        private Task RunSave(string description, Func<IProgress<ProgressData>, CancellationToken, Task> work)
        {
            // In this overload the job has no result; Run is given null to return, and nothing is
            // logged on success.
            return Run(description, async (p, t) => { await work(p, t); return null; });
        }

        private async Task<object> Run(string description, Func<IProgress<ProgressData>, CancellationToken, Task<object>> work)
        {
            try
            {
                // The steps run in order: the token source is created, the lock is taken with the
                // description and the source (so the lock can cancel it), and the progress is
                // registered. The using statements release progress, lock and source in reverse
                // order, on success and on error alike.
                using var s = new CancellationTokenSource();
                using var disposable = _workLock.StartProcess(description, s);
                using var p = new RnProgress();
                _progressModel.Register(p);
                // Task.Yield returns to the caller and resumes later on its context, so pending
                // messages there run before the job starts.
                await Task.Yield();
                return await work(p, s.Token);
            }
            catch (OperationCanceledException)
            {
                // A cancellation, such as one from Abort, ends quietly: no message box, and the
                // result is null.
                return null;
            }
            catch (Exception e)
            {
                // Any other failure is logged and shown in an error box titled with the job's
                // description, and the result is null.
                _logger.Error(e, description);
                MessageBox.Show(e.Message, description, MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        /// <summary>A command enabled while no other work runs.</summary>
        private ReactiveCommand<object> Work(Action<object> execute)
        {
            // Every Work command is disabled while NoWork is false, that is, while any exclusive
            // work runs, and re-enabled when it ends.
            return _workLock.NoWork.ToReactiveCommand<object>().WithSubscribe(execute).AddTo(d);
        }

        /// <summary>A work command on the file given as parameter, else on the selected file.</summary>
        private ReactiveCommand<object> WorkOnFile(Action<RnFile> execute)
        {
            return Work(x =>
            {
                // A parameter that is not an RnFile falls back to the selected file. With no
                // selected file either, nothing runs.
                var file = x as RnFile ?? _fileSelectionService.SelectedFile.Value;
                if (file != null) execute(file);
            });
        }

        private ReactiveCommand<object> Always(Action<object> execute)
        {
            // These commands are never disabled; they ignore the work lock.
            return new ReactiveCommand<object>().WithSubscribe(execute).AddTo(d);
        }

        /// <summary>
        /// Disposing d disposes every command made by Work and Always.
        /// </summary>
        public void Dispose() => d.Dispose();
    }
}
