/*
 * Encodes an audio file to WMA through Media Foundation. The constructor asks Media Foundation
 * which WMA bitrates it offers for the given sample rate and channel count. It rounds them down to
 * hundreds before matching them against BitRate values. Save resamples the source to the fixed
 * wave format and encodes at the raw offered bitrate nearest the requested one.
 */
using System;
using System.Linq;

using NAudio.MediaFoundation;
using NAudio.Wave;

namespace Cydevex.RealNarrators.Audio.Encoding.Encoder
{
    public class WmaEncoder : IEncoder
    {
        readonly WaveFormat _waveFormat;
        readonly Guid _wma = AudioSubtypes.MFAudioFormat_WMAudioV8;
        readonly int[] _bitrates = BitRates.GetBitRateValues();
        readonly int[] _supportedBitRates;

        public string Extension { get; } = ".wma";

        public WmaEncoder(WaveFormat waveFormat)
        {
            _waveFormat = waveFormat;

            _supportedBitRates = MediaFoundationEncoder.GetEncodeBitrates(_wma, waveFormat.SampleRate, waveFormat.Channels);
            // Rounding lets odd offered rates match the list: 128016 becomes 128000. Distinct
            // drops the duplicates this creates.
            var brs = _supportedBitRates.Select(i => (i / 100) * 100).Distinct().ToArray();
            SupportedBitRates = brs.Where(b => _bitrates.Contains(b)).Cast<BitRate>().ToArray();
        }

        public void Save(string source, string path, BitRate bitRate)
        {
            var bps = bitRate.GetValue();

            using (var encoder = GetRealEncoder(bps))
            using (var reader = new MediaFoundationReader(source))
            using (var resample = new MediaFoundationResampler(reader, _waveFormat) { ResamplerQuality = 60 })
                encoder.Encode(path, resample);
        }

        public BitRate[] SupportedBitRates { get; }

        public void Save(string source, string path, IEncodingSetting setting)
            => Save(source, path, setting.WmaBitRate);

        MediaFoundationEncoder GetRealEncoder(int bps)
        {
            // Picks from the raw offered rates, not the rounded ones. A request for 128000 can
            // therefore encode at 128016. It throws InvalidOperationException if none were
            // offered.
            var diff = _supportedBitRates.Min(c => Math.Abs(c - bps));
            bps = _supportedBitRates.First(c => Math.Abs(c - bps) == diff);
            return new MediaFoundationEncoder(MediaFoundationEncoder.SelectMediaType(_wma, _waveFormat, bps));
        }
    }
}
