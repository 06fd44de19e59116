/*
 * Exposes the audio player settings to the UI as bindable reactive properties, with commands to
 * reset and save them. The injected constructor binds the player type and the three per-backend
 * device names (WASAPI, DirectSound, WaveOut) two-way to a shared PlayerSettings object. Edits in
 * the view therefore land directly in those settings, and Save only has to persist them. Every
 * subscription and property is collected in one CompositeDisposable, which Dispose releases
 * together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Unity;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Audio.Player;
using Cydevex.RealNarrators.Properties;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal sealed class PlayerSettingViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly PlayerSettings _playerSetting;
        private readonly CompositeDisposable d = new CompositeDisposable();

        /// <summary>
        /// Device name lists are read once from PlayerDevice here, so devices that appear later are
        /// not listed. ToReactivePropertyAsSynchronized writes each property's changes back into
        /// PlayerSettings and picks up the settings' own change notifications.
        /// </summary>
        [InjectionConstructor]
        public PlayerSettingViewModel(PlayerSettings playerSetting)
        {
            _playerSetting = playerSetting;

            PlayerTypes = EnumHelper.GetValues<PlayerType>().ToArray();
            WasapiDevices = PlayerDevice.WasapiDeviceNames;
            DsDevices = PlayerDevice.DirectSoundDeviceNames;
            WaveDevies = PlayerDevice.WaveOutDeviceNames;

            PlayerType = _playerSetting.ToReactivePropertyAsSynchronized(s => s.PlayerType).AddTo(this.d);

            WasapiOutDeviceName = _playerSetting.ToReactivePropertyAsSynchronized(s => s.WasapiOutDeviceName).AddTo(d);
            DirectSoundDeviceOutName =
                _playerSetting.ToReactivePropertyAsSynchronized(s => s.DirectSoundDeviceOutName).AddTo(d);
            WaveOutDeviceName = _playerSetting.ToReactivePropertyAsSynchronized(s => s.WaveOutDeviceName).AddTo(d);


            Reset = new ReactiveCommand().WithSubscribe(OnReset).AddTo(d);
            Save = new ReactiveCommand().WithSubscribe(OnSave).AddTo(d);

        }

        /// <summary>
        /// Parameterless path: each device list holds the backend's default name plus one sample
        /// entry, and the properties are plain ReactiveProperty values tied to no settings object.
        /// _playerSetting stays null and Reset and Save get no handlers, so executing them does
        /// nothing.
        /// </summary>
        public PlayerSettingViewModel()
        {
            PlayerTypes = EnumHelper.GetValues<PlayerType>().ToArray();
            WasapiDevices = new[] {PlayerDevice.WasapiDefault, "サンプル"};
            DsDevices = new[] {PlayerDevice.DirectSoundDefault, "サンプル"};
            WaveDevies = new[] {PlayerDevice.WaveOutDefault, "サンプル"};
            
            PlayerType = new ReactiveProperty<PlayerType>().AddTo(d);

            WasapiOutDeviceName = new ReactiveProperty<string>(PlayerDevice.WasapiDefault).AddTo(d);
            DirectSoundDeviceOutName = new ReactiveProperty<string>(PlayerDevice.DirectSoundDefault).AddTo(d);
            WaveOutDeviceName = new ReactiveProperty<string>(PlayerDevice.WaveOutDefault).AddTo(d);


            Reset = new ReactiveCommand().AddTo(d);
            Save = new ReactiveCommand().AddTo(d);
        }


        public PlayerType[] PlayerTypes { get; }
        public IReadOnlyList<string> WasapiDevices { get; }
        public IReadOnlyList<string> DsDevices { get; }
        public IReadOnlyList<string> WaveDevies { get; }

        public ReactiveProperty<PlayerType> PlayerType { get; }

        public ReactiveProperty<string> WasapiOutDeviceName { get; }
        public ReactiveProperty<string> DirectSoundDeviceOutName { get; }
        public ReactiveProperty<string> WaveOutDeviceName { get; }


        public ReactiveCommand Reset { get; }
        public ReactiveCommand Save { get; }



        #region インターフェイス実装

        #region IDisposable

        public void Dispose()
        {
            d?.Dispose();
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #endregion

        /// <summary>
        /// Reset restores the stored defaults first. The three device names are then overwritten
        /// with the PlayerDevice default names, so after a reset they hold those values whatever
        /// Reset put there. The synchronized properties carry the new values to the view.
        /// </summary>
        private void OnReset()
        {
            _playerSetting.Reset();
            _playerSetting.DirectSoundDeviceOutName = PlayerDevice.DirectSoundDefault;
            _playerSetting.WasapiOutDeviceName = PlayerDevice.WasapiDefault;
            _playerSetting.WaveOutDeviceName = PlayerDevice.WaveOutDefault;
        }

        /// <summary>
        /// No copying is needed before saving, because the synchronized properties have already
        /// written every edit into _playerSetting.
        /// </summary>
        private void OnSave()
        {
            _playerSetting.Save();
        }
    }
}
