/*
 * Exposes the main window's file list, the current selection and the slideshow commands to WPF
 * bindings, relaying user actions to injected services. The injection constructor wires
 * selection-service streams into reactive properties whose values gate the commands, and
 * subscribes each command to a service call. Every subscription and derived property is added to
 * one CompositeDisposable, so Dispose tears all of them down together. Each slideshow command runs
 * the same sequence: it makes a cancellation source, takes the exclusive work lock, registers a
 * progress object, then awaits the presenting service.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.Presenting;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Notification;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main
{
	[SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
	[SuppressMessage("ReSharper", "NotAccessedPropertyWithPrivateSetter")]
	internal class FileViewModel : INotifyPropertyChanged, IDisposable
	{
		private readonly ApplicationSlideShowSettings _applicationSlideShowSettings;
		private readonly RnFileList _fileList;
		private readonly FileOpenService _fileOpenService;
		private readonly FileSelectionService _selectionService;
		private readonly PresentingService _presentingService;
		private readonly ExclusiveWorkLock _exclusiveWorkService;
		private readonly ProgressModel _progressModel;
		private readonly WindowSettings _windowSettings;
		private readonly MenuViewModel _menuViewModel;
		private readonly ILogger _logger;

		/// <summary>
		/// Owns every subscription and reactive property created in the injection constructor;
		/// disposing it stops all of them.
		/// </summary>
		private readonly CompositeDisposable d = new CompositeDisposable();

		/// <summary>
		/// Raises FileDrop with dropped paths, which the constructor forwards to the file open
		/// service.
		/// </summary>
		public CustomDropHandler CustomDropHandler { get; } = new CustomDropHandler();

		/// <summary>
		/// Parameterless constructor fills Files with fixed sample entries and a fixed
		/// SelectedFile; it assigns no services, so the commands and other properties remain
		/// unassigned.
		/// </summary>
		public FileViewModel()
		{
			Files = new RnFileList(null);
			Files.Add(new RnFile(@"C:\test.pptx") { Language = KnownLanguage.日本語, Duration = TimeSpan.FromMinutes(2)});
			Files.Add(new RnFile(@"C:\test.pptx") { Language = KnownLanguage.日本語});
			Files.Add(new RnFile(@"C:\test.pptx") { Language = KnownLanguage.日本語});
			Files.Add(new RnFile(@"C:\test.pptx") { Language = KnownLanguage.日本語});
			SelectedFile = Observable.Return(new RnFile(@"C:\test.pptx")
				{ Language = KnownLanguage.日本語, Duration = TimeSpan.FromMinutes(2) })
				.ToReactiveProperty();
		}

		[InjectionConstructor]
		public FileViewModel(
			RnFileList fileList,
			FileOpenService fileOpenService,
			FileSelectionService selectionService,
			PresentingService presentingService,
			ExclusiveWorkLock exclusiveWorkService,
			ProgressModel progressModel,
			ApplicationSlideShowSettings applicationSlideShowSettings,
			WindowSettings windowSettings,
			MenuViewModel menuViewModel,
			ILogger logger)
		{
			_fileList = fileList;
			_fileOpenService = fileOpenService;
			_selectionService = selectionService;
			_presentingService = presentingService;
			_exclusiveWorkService = exclusiveWorkService;
			_progressModel = progressModel;
			_applicationSlideShowSettings = applicationSlideShowSettings;
			_windowSettings = windowSettings;
			_menuViewModel = menuViewModel;
			_logger = logger;
			Files = _fileList;
			// Mirrors the open service's in-progress entries; ShowFileOpeningInfos turns true as
			// soon as the count rises above zero.
			FileOpeningInfos = _fileOpenService.FilesOpeningInfo.ToReadOnlyReactiveCollection();
			ShowFileOpeningInfos = FileOpeningInfos.ObserveProperty(x => x.Count)
				.Select(x => x > 0).ToReadOnlyReactiveProperty().AddTo(d);

			// Lets WPF bindings accept changes to Files raised from other threads, locking on this
			// private object.
			BindingOperations.EnableCollectionSynchronization(Files, new object());

			// Two-way link: the service's selection flows into this property, and the subscription
			// below pushes view changes back through SelectFile.
			SelectedFile =
				selectionService.SelectedFile
					.ToReactiveProperty()
					.AddTo(d);

			// Loop and HideBottom stay synchronized in both directions with the settings objects'
			// properties.
			Loop =
				_applicationSlideShowSettings
					.ToReactivePropertyAsSynchronized(x => x.LoopSlideShow)
					.AddTo(d);

			HideBottom =
				windowSettings
					.ToReactivePropertyAsSynchronized(x => x.HideBottom)
					.AddTo(d);

			var fileSelected =
				selectionService.FileSelected.ToReadOnlyReactiveProperty(false).AddTo(d);

			// Index 0 gives false, so PrevFile is disabled on the first file.
			var hasPreviousFile =
				_selectionService.SelectedFileIndex
					.Select(x => x > 0)
					.ToReadOnlyReactiveProperty(false)
					.AddTo(d);

			// CombineLatest emits only once both sources have produced a value, so hasNextFile
			// stays at its initial false until Files raises a collection change after
			// subscription.
			var hasNextFile =
				_selectionService.SelectedFileIndex
					.CombineLatest(Files.CollectionChangedAsObservable(),
						CanNextResultSelector)
					.ToReadOnlyReactiveProperty(false)
					.AddTo(d);

			// Each command's CanExecute follows the boolean property it was built from.
			PrevFile =
				hasPreviousFile.ToReactiveCommand()
					.AddTo(d);
			NextFile =
				hasNextFile.ToReactiveCommand()
					.AddTo(d);

			// All five slideshow commands and Delete are enabled only while the selection service
			// reports a selected file.
			StartFirst =
				fileSelected.ToReactiveCommand()
					.AddTo(d);

			StartCurrent =
				fileSelected.ToReactiveCommand()
					.AddTo(d);

			StartSingle =
				fileSelected.ToReactiveCommand()
					.AddTo(d);

			StartManual =
				fileSelected.ToReactiveCommand()
					.AddTo(d);

			StartAll =
				fileSelected.ToReactiveCommand()
					.AddTo(d);

			Delete =
				fileSelected.ToReactiveCommand<IList>()
					.AddTo(d);

			SelectedFile.Subscribe(x =>
			{
				_selectionService.SelectFile(x);
			}).AddTo(d);
			PrevFile.Subscribe(() => { selectionService.SelectRelativeFile(-1); })
				.AddTo(d);
			NextFile.Subscribe(() => { selectionService.SelectRelativeFile(1); })
				.AddTo(d);


			StartFirst.Subscribe(OnStartFirst).AddTo(d);
			StartCurrent.Subscribe(OnStartCurrent).AddTo(d);
			StartSingle.Subscribe(OnStartSingle).AddTo(d);
			StartManual.Subscribe(OnStartManual).AddTo(d);
			StartAll.Subscribe(OnStartAll).AddTo(d);

			Delete.Subscribe(OnDeleteClicked).AddTo(d);

			// The returned task is not awaited, so the drop handler returns immediately.
			CustomDropHandler.FileDrop += (sender, strings) => { _fileOpenService.OpenFileAsync(strings); };
			FileContextMenu = menuViewModel.FileContextMenu;
		}

		public ReactiveCollection<MenuItemSource> FileContextMenu { get; }
		public RnFileList Files { get; }
		public ReadOnlyReactiveCollection<FileOpeningInfo> FileOpeningInfos { get; }
		public ReadOnlyReactiveProperty<bool> ShowFileOpeningInfos { get; }

		public ReactiveProperty<RnFile> SelectedFile { get; }
		public ReactiveProperty<bool> Loop { get; }
		public ReactiveProperty<bool> HideBottom { get; }

		public ReactiveCommand PrevFile { get; }
		public ReactiveCommand NextFile { get; }
		public ReactiveCommand StartFirst { get; }
		public ReactiveCommand StartCurrent { get; }
		public ReactiveCommand StartSingle { get; }
		public ReactiveCommand StartManual { get; }
		public ReactiveCommand StartAll { get; }
		public ReactiveCommand<IList> Delete { get; }

		/// <summary>
		/// Releases everything collected in d.
		/// </summary>
		public void Dispose()
		{
			d.Dispose();
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// A null argument removes the selection service's current file; otherwise each RnFile in
		/// the list is removed and any other item types are skipped.
		/// </summary>
		private void OnDeleteClicked(IList l)
		{
			if (l == null)
			{
				Files.Remove(_selectionService.SelectedFile.Value);
				return;
			}

			// ToArray snapshots the items first, so removals from Files that change a bound list
			// such as the view's selected items cannot disturb this loop.
			foreach (var file in l.OfType<RnFile>().ToArray())
			{
				Files.Remove(file);
			}
		}

		/// <summary>
		/// The collection-change argument is ignored; Files.Count is read fresh. With 4 files,
		/// index 2 gives 2 &lt; 3, true; index 3 gives false.
		/// </summary>
		private bool CanNextResultSelector(int i, NotifyCollectionChangedEventArgs x) => i < Files.Count - 1;

		/// <summary>
		/// The using declarations dispose in reverse order (progress, lock handle, token source)
		/// only after the presenting task completes.
		/// </summary>
		private async void OnStartFirst()
		{
			using var s = new CancellationTokenSource();
			using var disposable = _exclusiveWorkService.StartProcess("最初からスライドショー", s);
			using var p = new RnProgress();
			_progressModel.Register(p);
			// Yield posts the rest of the method as a continuation, so the command invocation
			// returns before the slideshow starts.
			await Task.Yield();
			await _presentingService.StartFirst(p, s.Token);
		}

		private async void OnStartCurrent()
		{
			using var s = new CancellationTokenSource();
			using var disposable = _exclusiveWorkService.StartProcess("現在からスライドショー", s);
			using var p = new RnProgress();
			_progressModel.Register(p);
			await Task.Yield();
			await _presentingService.StartCurrent(p, s.Token);
		}

		private async void OnStartSingle()
		{
			using var s = new CancellationTokenSource();
			using var disposable = _exclusiveWorkService.StartProcess("一枚のみスライドショー", s);
			using var p = new RnProgress();
			_progressModel.Register(p);
			// Unlike the other handlers this waits 100 ms with the token, so cancelling during
			// that wait throws before StartSingle runs.
			await Task.Delay(100, s.Token);
			await _presentingService.StartSingle(p, s.Token);
		}

		private async void OnStartManual()
		{
			using var s = new CancellationTokenSource();
			using var disposable = _exclusiveWorkService.StartProcess("手動スライドショー", s);
			using var p = new RnProgress();
			_progressModel.Register(p);
			await Task.Yield();
			await _presentingService.StartManual(p, s.Token);
		}

		private async void OnStartAll()
		{
			using var s = new CancellationTokenSource();
			using var disposable = _exclusiveWorkService.StartProcess("連続スライドショー", s);
			using var p = new RnProgress();
			_progressModel.Register(p);
			await Task.Yield();
			await _presentingService.StartAll(p, s.Token);
		}
	}
}
