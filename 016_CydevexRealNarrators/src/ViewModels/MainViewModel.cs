/*
 * Backs the main window with reactive properties and commands that mirror shared services. The
 * injected constructor binds window geometry two-way to WindowSettings. It derives the busy,
 * progress and selection flags from the work lock, progress model and playback service. It also
 * wires commands to cancel work, open the notification dialog and open dropped files. Child view
 * models and services arrive afterwards through Unity property injection, while the parameterless
 * constructor fills the properties with fixed values and empty streams. Subscriptions and
 * properties are collected in one CompositeDisposable that Dispose releases.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Edit;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.Files;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Shared;
using Cydevex.RealNarrators.ViewModels.Main;
using Unity;

namespace Cydevex.RealNarrators.ViewModels
{
	/// <summary>
	/// メインのビューモデル
	/// </summary>
	internal class MainViewModel : INotifyPropertyChanged, IDisposable
	{
		/// <summary>
		/// 任意の時間ごとの排他制御オブジェクト
		/// </summary>
		private readonly ExclusiveWorkLock _workLock;

		/// <summary>
		/// 任意の時間ごとの進捗状態オブジェクト
		/// </summary>
		private readonly ProgressModel _progressModel;

		/// <summary>
		/// ロガー
		/// </summary>
		private readonly ILogger _logger;

		/// <summary>
		/// 通知ダイアログのサービス
		/// </summary>
		private readonly NotificationDialogService _notificationDialogService;

		/// <summary>
		/// ウィンドウの設定情報
		/// </summary>
		private readonly WindowSettings _settings;

		/// <summary>
		/// メニューのビューモデル
		/// </summary>
		private readonly MenuViewModel _menuViewModel;

		/// <summary>
		/// ノートの編集サービス
		/// </summary>
		private readonly NoteEditService _noteEditService;

		/// <summary>
		/// ノートの再生サービス
		/// </summary>
		private readonly NotePlaybackService _notePlaybackService;

		/// <summary>
		/// Collects the subscriptions and reactive properties registered with AddTo so that a
		/// single Dispose call releases them together.
		/// </summary>
		private readonly CompositeDisposable d = new CompositeDisposable();

		/// <summary>
		/// Unity calls this constructor, marked by InjectionConstructor, to pass the shared
		/// services; the Dependency properties below are still null while it runs.
		/// </summary>
		[InjectionConstructor]
		public MainViewModel(ExclusiveWorkLock workLock,
			ProgressModel progressModel,
			NotificationDialogService notificationDialogService,
			WindowSettings settings,
			MenuViewModel menuViewModel,
			NoteEditService noteEditService,
			NotePlaybackService notePlaybackService,
			ILogger logger)
		{
			_workLock = workLock;
			_progressModel = progressModel;
			_notificationDialogService = notificationDialogService;
			_settings = settings;
			_menuViewModel = menuViewModel;
			_noteEditService = noteEditService;
			_notePlaybackService = notePlaybackService;
			_logger = logger;

			var version = CompileConstans.GetName();

			Title = version.ToReadOnlyProperty().AddTo(d);

			// Synchronized two-way: changes on the settings object update the property, and writes
			// from the view flow back into the settings, so the window geometry is kept in
			// WindowSettings.
			Width = _settings.ToReactivePropertyAsSynchronized(
				x => x.Width).AddTo(d);

			Height = _settings.ToReactivePropertyAsSynchronized(
				x => x.Height).AddTo(d);

			Left = _settings.ToReactivePropertyAsSynchronized(
				x => x.Left).AddTo(d);

			Top = _settings.ToReactivePropertyAsSynchronized(
				x => x.Top).AddTo(d);

			WindowState = _settings.ToReactivePropertyAsSynchronized(
				x => x.WindowState).AddTo(d);

			// The true argument pushes the current HideBottom value at once, so the false initial
			// value is replaced immediately; HideBottom true gives ShowBottom false.
			ShowBottom = _settings.ObserveProperty(x => x.HideBottom, true)
				.Select(x => !x).ToReadOnlyReactiveProperty(false).AddTo(d);

			// Converts between the stored number and a GridLength in both directions, e.g. a
			// stored 500 becomes GridLength(500) and a view value of 320 writes 320 back; the
			// lambda parameter d shadows the field only inside the lambda.
			BottomPanelHeight = _settings.ToReactivePropertyAsSynchronized(
				x => x.BottomHeight,
				d => new GridLength(d),
				l => l.Value).AddTo(d);

			// IsBusy and IsViewActive come from two separate streams of the work lock, OnGoing and
			// NoWork, rather than one being computed here as the negation of the other.
			IsBusy = _workLock.OnGoing.ToReadOnlyReactiveProperty().AddTo(d);

			IsViewActive = _workLock.NoWork.ToReadOnlyReactiveProperty().AddTo(d);

			WorkDescription = _workLock.CurrentWorkDescription.ToReadOnlyReactiveProperty().AddTo(d);

			// CanExecute follows OnGoing, so cancelling is possible only while work runs;
			// CanExecuteChanged is raised through the current-thread scheduler instead of the
			// library's default scheduler.
			CancelTask = _workLock.OnGoing
				.ToReactiveCommand(Scheduler.CurrentThread)
				.AddTo(d);

			CancelTask.Subscribe(_workLock.CancelCurrentTask).AddTo(d);

			OpenNotificationWindow = _notificationDialogService.IsOpen
				.Select(x => !x)
				.ToReactiveCommand(Scheduler.CurrentThread)
				.AddTo(d);

			OpenNotificationWindow.Subscribe(_notificationDialogService.Open).AddTo(d);

			FileDrop = new ReactiveCommand<string[]>().AddTo(d);
			// The lambda reads FileOpenService when a drop happens, not now, which matters because
			// that property is injected after this constructor returns.
			FileDrop.Subscribe(f => OnFileDrop(f)).AddTo(d);

			ShowProgress = _progressModel.Show.ToReadOnlyReactiveProperty().AddTo(d);

			// Selection changes are disabled while a note is playing; the initial false holds
			// until NotePlaying first emits.
			EnableSelectionChange = _notePlaybackService.NotePlaying
				.Select(x => !x).ToReadOnlyReactiveProperty(false).AddTo(d);

			// Shares the menu view model's collection instance, so items it adds or removes appear
			// in this window's menu.
			MainMenu = menuViewModel.MainMenu;

			// Shows the message of each entry published by the LogTarget singleton; the
			// subscription ends when d is disposed.
			NewestMessage = LogTarget.Instance.LogEntry.Select(x => x.Message).ToReadOnlyReactiveProperty().AddTo(d);
		}

		/// <summary>
		/// Builds the view model without services: the window starts at 1280 by 800 at (100, 100),
		/// and flags, commands and texts are fixed values.
		/// </summary>
		public MainViewModel()
		{
			Title = Observable.Return("RN3").ToReadOnlyReactiveProperty();

			Width = new ReactiveProperty<int>(1280).AddTo(d);
			Height = new ReactiveProperty<int>(800).AddTo(d);
			Left = new ReactiveProperty<int>(100).AddTo(d);
			Top = new ReactiveProperty<int>(100).AddTo(d);
			WindowState = new ReactiveProperty<WindowState>(System.Windows.WindowState.Normal).AddTo(d);

			ShowBottom = Observable.Return(true).ToReadOnlyReactiveProperty(false).AddTo(d);

			FileViewModel = new FileViewModel();
			SlideViewModel = new SlideViewModel();
			HitachiVoiceSettingViewModel = new HitachiVoiceSettingViewModel();
			MsVoiceSettingViewModel = new MsVoiceSettingViewModel();
			EditViewModel = new EditViewModel();
			ApplicationSetting = new ApplicationSlideShowSettingViewModel();
			PresentationSetting = new PresentationSlideShowSettingViewModel();
			SaveSettingViewModel = new SaveSettingViewModel();
			EncoderSettingViewModel = new EncoderSettingViewModel();
			PlayerSettingViewModel = new PlayerSettingViewModel();

			// Observable.Empty completes without a value, so these properties keep their initial
			// values, here false and true.
			IsBusy = Observable.Empty<bool>().ToReadOnlyReactiveProperty(false).AddTo(d);

			IsViewActive = Observable.Empty<bool>().ToReadOnlyReactiveProperty(true).AddTo(d);

			// The empty-string argument only fixes the element type for Empty and is not emitted,
			// so WorkDescription stays null.
			WorkDescription = Observable.Empty<string>("").ToReadOnlyReactiveProperty().AddTo(d);

			NewestMessage = Observable.Empty<string>().ToReadOnlyReactiveProperty("最新のメッセージ").AddTo(d);

			CancelTask = new ReactiveCommand(Scheduler.CurrentThread).AddTo(d);

			OpenNotificationWindow = new ReactiveCommand().AddTo(d);

			FileDrop = new ReactiveCommand<string[]>().AddTo(d);

			ShowProgress = Observable.Return(false).ToReadOnlyReactiveProperty(false).AddTo(d);

			EnableSelectionChange = Observable.Return(true).ToReadOnlyReactiveProperty(false).AddTo(d);

			BottomPanelHeight = new ReactiveProperty<GridLength>(new GridLength(500d));
		}
		
		/// <summary>
		/// Properties marked Dependency are set by Unity after the constructor runs, so code inside
		/// the constructor cannot read them.
		/// </summary>
		[Dependency]
		public FileViewModel FileViewModel { get; set; }

		[Dependency]
		public SlideViewModel SlideViewModel { get; set; }

		[Dependency]
		public HitachiVoiceSettingViewModel HitachiVoiceSettingViewModel { get; set; }
		
		[Dependency]
		public MsVoiceSettingViewModel MsVoiceSettingViewModel { get; set; }

		[Dependency]
		public EditViewModel EditViewModel { get; set; }

		[Dependency]
		public ApplicationSlideShowSettingViewModel ApplicationSetting { get; set; }

		[Dependency]
		public EmbedSlideShowSettingsViewModel EmbedSlideShow { get; set; }

		[Dependency]
		public RealTimeSlideShowSettingsViewModel RealTimeSlideShow { get; set; }

		[Dependency]
		public PresentationSlideShowSettingViewModel PresentationSetting { get; set; }

		[Dependency]
		public SaveSettingViewModel SaveSettingViewModel { get; set; }

		[Dependency]
		public PpsxSaveSettingsViewModel PpsxSaveSettings { get; set; }

		[Dependency]
		public CaptionSettingViewModel CaptionSettingViewModel { get; set; }

		[Dependency]
		public EncoderSettingViewModel EncoderSettingViewModel { get; set; }

		[Dependency]
		public PlayerSettingViewModel PlayerSettingViewModel { get; set; }

		[Dependency]
		public AppendixToolViewModel AppendixToolViewModel { get; set; }

		[Dependency]
		public FileOpenService FileOpenService { get; set; }

		[Dependency]
		public ProgressViewModel ProgressViewModel { get; set; }

		[Dependency]
		public FileWatchingService FileWatchingService { get; set; }

		public ReadOnlyReactiveProperty<string> Title { get; }

		public ReactiveProperty<int> Width { get; }
		public ReactiveProperty<int> Height { get; }
		public ReactiveProperty<int> Left { get; }
		public ReactiveProperty<int> Top { get; }
		public ReactiveProperty<WindowState> WindowState { get; }
		public ReadOnlyReactiveProperty<bool> ShowBottom { get; }
		public ReadOnlyReactiveProperty<bool> IsBusy { get; }
		public ReadOnlyReactiveProperty<bool> IsViewActive { get; }
		public ReadOnlyReactiveProperty<string> WorkDescription { get; }
		public ReadOnlyReactiveProperty<string> NewestMessage { get; }
		public ReactiveCommand CancelTask { get; }
		public ReactiveCommand OpenNotificationWindow { get; }

		public ReadOnlyReactiveProperty<bool> ShowProgress { get; }

		public ReadOnlyReactiveProperty<bool> EnableSelectionChange { get; }

		public ReactiveCommand<string[]> FileDrop { get; }

		public ReactiveCollection<MenuItemSource> MainMenu { get; }

		public ReactiveProperty<GridLength> BottomPanelHeight { get; }

		public event PropertyChangedEventHandler PropertyChanged;

		#region IDisposable Support

		private bool disposedValue; // 重複する呼び出しを検出するには

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Disposing d tears down all bindings registered through AddTo; disposedValue makes
		/// repeated calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					d.Dispose();
				}

				disposedValue = true;
			}
		}

		#endregion IDisposable Support

		/// <summary>
		/// Passes all dropped paths as one array, so how several files are opened together is left
		/// to FileOpenService.
		/// </summary>
		private Task OnFileDrop(string[] files)
		{
			return FileOpenService.OpenFileAsync(files);
		}
	}
}
