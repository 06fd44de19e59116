/*
 * Builds one encoder for each codec enabled in the settings, all against a single CD-style wave
 * format, and records each codec's bitrates and availability. WAV counts as available whenever it
 * is enabled, while AAC, WMA and MP3 count as available only if their encoder reports at least one
 * bitrate. Only available encoders are kept in the encoder properties. GetEncoder and
 * EnumerateEncoder then serve those encoders, in WAV, AAC, WMA, MP3 order, for lookups by file
 * extension.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NAudio.Wave;

namespace Cydevex.RealNarrators.Audio.Encoding.Encoder
{
    public class EncoderInfo
    {
        /// <summary>
        /// NAudio's parameterless WaveFormat is 44.1 kHz, 16-bit stereo.
        /// </summary>
        static readonly WaveFormat CdWaveFormat = new WaveFormat();

        public IDictionary<Codec, BitRate[]> BitRates { get; } = new Dictionary<Codec, BitRate[]>();

        public EncoderInfo(IEncodingSetting setting)
        {
            var list = new List<CodecStatus>();
            if (setting.WaveEncodingEnabled)
            {
                Wave = new WaveEncoder(CdWaveFormat);
                // WAV skips the bitrate check; its SupportedBitRates is a one-entry array.
                BitRates[Codec.Wav] = Wave.SupportedBitRates;
                WaveAvailable = true;
                list.Add(new CodecStatus(Codec.Wav, true));
            }

            if (setting.AacEncodingEnabled)
            {
                var aac = new AacEncoder(CdWaveFormat);
                // The bitrate array is stored even when empty, so BitRates can hold a codec whose
                // encoder property stays null.
                BitRates[Codec.Aac] = aac.SupportedBitRates;
                AacAvailable = aac.SupportedBitRates.Any();
                if (AacAvailable)
                    Aac = aac;
                list.Add(new CodecStatus(Codec.Aac, AacAvailable));
            }

            if (setting.WmaEncodingEnabled)
            {
                var wma = new WmaEncoder(CdWaveFormat);
                BitRates[Codec.Wma] = wma.SupportedBitRates;
                WmaAvailable = wma.SupportedBitRates.Any();
                if (WmaAvailable)
                    Wma = wma;
                list.Add(new CodecStatus(Codec.Wma, WmaAvailable));
            }

            if (setting.Mp3EncodingEnabled)
            {
                var mp3 = new Mp3Encoder(CdWaveFormat);
                BitRates[Codec.Mp3] = mp3.SupportedBitRates;
                Mp3Available = mp3.SupportedBitRates.Any();
                if (Mp3Available)
                    Mp3 = mp3;
                list.Add(new CodecStatus(Codec.Mp3, Mp3Available));
            }

            // Statuses follow the constructor's order and include enabled but unavailable codecs.
            CodecStatuses = list.AsReadOnly();
        }

        public bool WaveAvailable { get; }

        public bool AacAvailable { get; }

        public bool WmaAvailable { get; }

        public bool Mp3Available { get; }

        public IReadOnlyList<CodecStatus> CodecStatuses { get; }

        public WaveEncoder Wave { get; }

        public AacEncoder Aac { get; }

        public WmaEncoder Wma { get; }

        public Mp3Encoder Mp3 { get; }

        /// <summary>
        /// Compares ext, such as ".MP3", with each available encoder's extension, ignoring case. It
        /// throws ArgumentException for null or blank input, or when no available encoder has that
        /// extension.
        /// </summary>
        public IEncoder GetEncoder(string ext)
        {
            if (string.IsNullOrWhiteSpace(ext))
                throw new ArgumentException();

            foreach (var encoder in EnumerateEncoder())
                if (encoder.Extension.Equals(ext, StringComparison.CurrentCultureIgnoreCase))
                    return encoder;

            throw new ArgumentException();
        }

        public IEnumerable<IEncoder> EnumerateEncoder()
        {
            if (Wave != null)
                yield return Wave;

            if (Aac != null)
                yield return Aac;

            if (Wma != null)
                yield return Wma;

            if (Mp3 != null)
                yield return Mp3;
        }
    }
}
