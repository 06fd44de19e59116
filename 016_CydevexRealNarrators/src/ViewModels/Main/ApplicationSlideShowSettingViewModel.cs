/*
 * Binds the application's slide-show settings to a dialog. Two arrays list every value of the mode
 * and type enums for the choice lists, and three reactive properties are two-way synchronized with
 * the settings object, so each edit is written straight into it. Reset and Save forward to the
 * settings object's own methods. The parameterless constructor leaves every property null.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Media.Animation;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Views;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    /// <summary>
    /// スライドショー実行に関する設定のダイアログを担当するクラス
    /// </summary>
    internal sealed class ApplicationSlideShowSettingViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Holds the synchronized properties and commands; disposing it stops the synchronization
        /// with the settings object.
        /// </summary>
        private readonly CompositeDisposable d = new CompositeDisposable();

        [InjectionConstructor]
        public ApplicationSlideShowSettingViewModel(Properties.ApplicationSlideShowSettings applicationSlideShowSettings)
        {
            _applicationSlideShowSettings = applicationSlideShowSettings;
            SlideShowModeList = EnumHelper.GetValues<Presenting.SlideShowMode>().ToArray();
            SlideShowTypeList = EnumHelper.GetValues<Presenting.SlideShowType>().ToArray();
            // The synchronization runs both ways, so values the settings object changes itself,
            // for example after Reset, show up in the dialog without any extra refresh.
            SelectedSlideShowMode = applicationSlideShowSettings.ToReactivePropertyAsSynchronized(x => x.SlideShowMode).AddTo(d);
            DefaultDuration = applicationSlideShowSettings.ToReactivePropertyAsSynchronized(x => x.DefaultDuration).AddTo(d);
            SelectedSlideShowType = applicationSlideShowSettings.ToReactivePropertyAsSynchronized(x => x.SlideShowType).AddTo(d);
            Reset = new ReactiveCommand().WithSubscribe(OnReset).AddTo(d);
            Save = new ReactiveCommand().WithSubscribe(OnOk).AddTo(d);
        }

        /// <summary>
        /// Leaves every property null; d is still created, so Dispose still works.
        /// </summary>
        public ApplicationSlideShowSettingViewModel()
        {
        }

        /// <summary>
        /// スライドショー開始できる対象の種類
        /// </summary>
        public Presenting.SlideShowMode[] SlideShowModeList { get; }
        /// <summary>
        /// スライドショー実行対象の一覧
        /// </summary>
        public ReactiveProperty<Presenting.SlideShowMode> SelectedSlideShowMode { get; }
        /// <summary>
        /// 音声がないスライドに設定する標準の待機時間
        /// </summary>
        public ReactiveProperty<TimeSpan> DefaultDuration { get; }
        /// <summary>
        /// スライドショー実行対象の種類
        /// </summary>
        public Presenting.SlideShowType[] SlideShowTypeList { get; }
        /// <summary>
        /// 画面モード一覧
        /// </summary>
        public ReactiveProperty<Presenting.SlideShowType> SelectedSlideShowType { get; }

        /// <summary>
        /// 設定を標準の設定にリセットするコマンド
        /// </summary>
        public ReactiveCommand Reset { get; }
        /// <summary>
        /// 設定を保存するコマンド
        /// </summary>
        public ReactiveCommand Save { get; }

        /// <summary>
        /// Releases the synchronized properties and both commands through d.
        /// </summary>
        public void Dispose() => Dispose(true);

        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        private void Dispose(bool disposing)
        {
            d?.Dispose();
        }
        
        /// <summary>
        /// [標準状態に戻す] をクリックしたときの処理
        /// </summary>
        private void OnReset()
        {
            // Changes only the settings object; the dialog picks up the new values through the
            // synchronized properties.
            _applicationSlideShowSettings.Reset();
        }

        /// <summary>
        /// [OK] をクリックしたときの処理
        /// </summary>
        private void OnOk()
        {
            // Nothing is copied here because the synchronized properties already wrote each edit
            // into the settings object.
            _applicationSlideShowSettings.Save();
        }

        /// <summary>
        /// アプリケーションのスライドショー実行に関する設定
        /// </summary>
        private readonly Properties.ApplicationSlideShowSettings _applicationSlideShowSettings;
    }
}
