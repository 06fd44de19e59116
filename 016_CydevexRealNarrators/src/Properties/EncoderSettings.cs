/*
 * Audio file output (VS settings-designer style): codec, WAV format and the bit rates of the
 * compressed codecs.
 */
using System.Configuration;
using Cydevex.RealNarrators.Audio.Encoding;

namespace Cydevex.RealNarrators.Properties
{
    /// <summary>
    /// Enum defaults are written as member names, so "Sr4410", "Bd16", "Mono" and "Br128" must each
    /// stay the exact name of a member of its enum for the default to convert.
    /// </summary>
    internal sealed class EncoderSettings : ApplicationSettingsBase, IEncodingSetting
    {
        public static EncoderSettings Default { get; } = (EncoderSettings)Synchronized(new EncoderSettings());

        /// <summary>
        /// Only Codec chooses the output format; the WAV settings and the three bit rates are all
        /// kept at once, so switching codec and back finds each codec's own values unchanged.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Wav")]
        public Codec Codec { get => (Codec)this[nameof(Codec)]; set => this[nameof(Codec)] = value; }

        [UserScopedSetting, DefaultSettingValue("Sr4410")]
        public SamplingRate WaveSamplingRate { get => (SamplingRate)this[nameof(WaveSamplingRate)]; set => this[nameof(WaveSamplingRate)] = value; }

        [UserScopedSetting, DefaultSettingValue("Bd16")]
        public BitDepth WaveBitDepth { get => (BitDepth)this[nameof(WaveBitDepth)]; set => this[nameof(WaveBitDepth)] = value; }

        [UserScopedSetting, DefaultSettingValue("Mono")]
        public ChannelCount WaveChannelCount { get => (ChannelCount)this[nameof(WaveChannelCount)]; set => this[nameof(WaveChannelCount)] = value; }

        /// <summary>
        /// Each compressed codec has its own bit rate setting, all three defaulting to the same
        /// member Br128.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Br128")]
        public BitRate Mp3BitRate { get => (BitRate)this[nameof(Mp3BitRate)]; set => this[nameof(Mp3BitRate)] = value; }

        [UserScopedSetting, DefaultSettingValue("Br128")]
        public BitRate AacBitRate { get => (BitRate)this[nameof(AacBitRate)]; set => this[nameof(AacBitRate)] = value; }

        [UserScopedSetting, DefaultSettingValue("Br128")]
        public BitRate WmaBitRate { get => (BitRate)this[nameof(WmaBitRate)]; set => this[nameof(WmaBitRate)] = value; }
    }
}
