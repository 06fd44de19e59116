/*
 * Exposes the encoder settings to a view as two-way bound reactive properties, one per setting,
 * plus the option lists to pick from and Save and Reset commands that act on the settings object.
 * Codec availability flags are read once from each encoder's Supported value at construction. The
 * parameterless constructor instead sets fixed flags and unbound properties at their default
 * values and leaves Save and Reset null. Every property and command is added to one
 * CompositeDisposable that Dispose releases.
 */
using Reactive.Bindings.Extensions;
using Reactive.Bindings;
using Cydevex.RealNarrators.Audio.Encoding;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal sealed class EncoderSettingViewModel : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        private readonly Properties.EncoderSettings _setting;

        public EncoderSettingViewModel(Properties.EncoderSettings setting)
        {
            _setting = setting;

            WaveEnabled = WaveEncoder.Supported;
            AacEnabled = AacEncoder.Supported;
            WmaEnabled = WmaEncoder.Supported;
            Mp3Enabled = Mp3Encoder.Supported;
            // ToReactivePropertyAsSynchronized writes each change back to the matching setting
            // and, when the settings object raises PropertyChanged, picks up changes made there,
            // so a value chosen in the view is stored in the object at once but persisted only by
            // Save.
            SelectedCodec = _setting
                .ToReactivePropertyAsSynchronized(x => x.Codec)
                .AddTo(d);
            SelectedSamplingRate = _setting
                .ToReactivePropertyAsSynchronized(x => x.WaveSamplingRate)
                .AddTo(d);
            SelectedBitDepth = _setting
                .ToReactivePropertyAsSynchronized(x => x.WaveBitDepth)
                .AddTo(d);
            SelectedChannelCount = _setting
                .ToReactivePropertyAsSynchronized(x => x.WaveChannelCount)
                .AddTo(d);
            SelectedAacBitRate = _setting
                .ToReactivePropertyAsSynchronized(x => x.AacBitRate)
                .AddTo(d);
            SelectedWmaBitRate = _setting
                .ToReactivePropertyAsSynchronized(x => x.WmaBitRate)
                .AddTo(d);
            SelectedMp3BitRate = _setting
                .ToReactivePropertyAsSynchronized(x => x.Mp3BitRate)
                .AddTo(d);
            // Save persists whatever the synchronized properties have already written into the
            // settings object; there is no separate apply step.
            Save = new ReactiveCommand()
                .WithSubscribe(() =>
                {
                    setting.Save();
                })
                .AddTo(d);
            Reset = new ReactiveCommand()
                .WithSubscribe(ResetSettings)
                .AddTo(d);
        }

        /// <summary>
        /// Without a settings object nothing is stored or persisted: the properties hold their enum
        /// defaults and are linked to nothing.
        /// </summary>
        public EncoderSettingViewModel()
        {
            WaveEnabled = true;
            AacEnabled = false;
            WmaEnabled = true;
            Mp3Enabled = true;
            SelectedCodec = new ReactiveProperty<Codec>()
                .AddTo(d);
            SelectedSamplingRate = new ReactiveProperty<SamplingRate>()
                .AddTo(d);
            SelectedBitDepth = new ReactiveProperty<BitDepth>()
                .AddTo(d);
            SelectedChannelCount = new ReactiveProperty<ChannelCount>()
                .AddTo(d);
            SelectedAacBitRate = new ReactiveProperty<BitRate>()
                .AddTo(d);
            SelectedWmaBitRate = new ReactiveProperty<BitRate>()
                .AddTo(d);
            SelectedMp3BitRate = new ReactiveProperty<BitRate>()
                .AddTo(d);
        }

        /// <summary>
        /// The option lists are fixed at construction; the bit-rate lists come from each encoder,
        /// so each codec offers only its own supported rates.
        /// </summary>
        public IReadOnlyList<CodecStatus> CodecStatuses { get; } = Encoders.CodecStatuses;

        public SamplingRate[] SamplingRates { get; } = EnumHelper.GetValues<SamplingRate>().ToArray();

        public BitDepth[] DitDepths { get; } = EnumHelper.GetValues<BitDepth>().ToArray();

        public ChannelCount[] ChannelCounts { get; } = EnumHelper.GetValues<ChannelCount>().ToArray();

        public BitRate[] AacBitRates { get; } = AacEncoder.SupportedBitRates;

        public BitRate[] WmaBitRates { get; } = WmaEncoder.SupportedBitRates;

        public BitRate[] Mp3BitRates { get; } = Mp3Encoder.SupportedBitRates;

        /// <summary>
        /// Get-only and set once in the constructor, so later changes in encoder support are not
        /// reflected while this instance lives.
        /// </summary>
        public bool WaveEnabled { get; }

        public bool AacEnabled { get; }

        public bool WmaEnabled { get; }

        public bool Mp3Enabled { get; }

        public ReactiveProperty<Codec> SelectedCodec { get; }

        public ReactiveProperty<SamplingRate> SelectedSamplingRate { get; }

        public ReactiveProperty<BitDepth> SelectedBitDepth { get; }

        public ReactiveProperty<ChannelCount> SelectedChannelCount { get; }

        public ReactiveProperty<BitRate> SelectedAacBitRate { get; }

        public ReactiveProperty<BitRate> SelectedWmaBitRate { get; }

        public ReactiveProperty<BitRate> SelectedMp3BitRate { get; }

        public ReactiveCommand Save { get; }

        public ReactiveCommand Reset { get; }

        /// <summary>
        /// Disposing ends the two-way synchronizations, after which edits in the view no longer
        /// reach the settings object.
        /// </summary>
        private readonly System.Reactive.Disposables.CompositeDisposable d = new System.Reactive.Disposables.CompositeDisposable();
        public void Dispose()
        {
            d?.Dispose();
        }

        //INotifyPropertyChenged

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Restores the settings object's values; the synchronized properties show them only if
        /// that object raises PropertyChanged for each restored member.
        /// </summary>
        private void ResetSettings()
        {
            _setting.Reset();
        }
    }
}
