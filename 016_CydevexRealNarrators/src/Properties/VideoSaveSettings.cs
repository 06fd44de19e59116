/*
 * Video output (VS settings-designer style): resolution, frame rate, quality, codec, captions,
 * BGM and the length/noise corrections.
 */
using System.Configuration;
using Cydevex.RealNarrators.VideoSaving;

namespace Cydevex.RealNarrators.Properties
{
    /// <summary>
    /// Per-user video output options behind IVideoSaveSettings. Each property reads and writes the
    /// ApplicationSettingsBase store under its own name, so renaming a property changes its key and
    /// loses the value already saved for it. Setters change memory only; values are persisted when
    /// Save is called.
    /// </summary>
    internal sealed class VideoSaveSettings : ApplicationSettingsBase, IVideoSaveSettings
    {
        /// <summary>
        /// Synchronized wraps the instance so several threads can use the store. Default is the one
        /// shared instance, built when the type is first used.
        /// </summary>
        public static VideoSaveSettings Default { get; } = (VideoSaveSettings)Synchronized(new VideoSaveSettings());

        /// <summary>
        /// Default strings are parsed into the property's type when no user value is stored; "720"
        /// becomes the int 720.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("720")]
        public int VerticalResolution { get => (int)this[nameof(VerticalResolution)]; set => this[nameof(VerticalResolution)] = value; }

        [UserScopedSetting, DefaultSettingValue("30")]
        public int Fps { get => (int)this[nameof(Fps)]; set => this[nameof(Fps)] = value; }

        [UserScopedSetting, DefaultSettingValue("85")]
        public int Quality { get => (int)this[nameof(Quality)]; set => this[nameof(Quality)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool SavePerSlideAndConcat { get => (bool)this[nameof(SavePerSlideAndConcat)]; set => this[nameof(SavePerSlideAndConcat)] = value; }

        /// <summary>
        /// Enum defaults are written as member names, so "HardSub" must stay a member of
        /// VideoCaptionMode or the default cannot be parsed.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("HardSub")]
        public VideoCaptionMode CaptionMode { get => (VideoCaptionMode)this[nameof(CaptionMode)]; set => this[nameof(CaptionMode)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ChapterPerSlide { get => (bool)this[nameof(ChapterPerSlide)]; set => this[nameof(ChapterPerSlide)] = value; }

        [UserScopedSetting, DefaultSettingValue("MP4")]
        public VideoSaveCodec Codec { get => (VideoSaveCodec)this[nameof(Codec)]; set => this[nameof(Codec)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool EnableNarrationTrackSplitting { get => (bool)this[nameof(EnableNarrationTrackSplitting)]; set => this[nameof(EnableNarrationTrackSplitting)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool EnableVideoLengthCorrection { get => (bool)this[nameof(EnableVideoLengthCorrection)]; set => this[nameof(EnableVideoLengthCorrection)] = value; }

        /// <summary>
        /// This is a separate key from the EnableVideoLengthCorrection switch above, so the factor
        /// keeps its value while correction is turned off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("55")]
        public int VideoLengthCorrectionFactor { get => (int)this[nameof(VideoLengthCorrectionFactor)]; set => this[nameof(VideoLengthCorrectionFactor)] = value; }

        [UserScopedSetting, DefaultSettingValue("EmbedToSlide")]
        public VideoBgmMode BgmMode { get => (VideoBgmMode)this[nameof(BgmMode)]; set => this[nameof(BgmMode)] = value; }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool DoNotCreateBgmSlide { get => (bool)this[nameof(DoNotCreateBgmSlide)]; set => this[nameof(DoNotCreateBgmSlide)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool EnableMovieAudioLengthCorrection { get => (bool)this[nameof(EnableMovieAudioLengthCorrection)]; set => this[nameof(EnableMovieAudioLengthCorrection)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool UseRelativeBgmVolume { get => (bool)this[nameof(UseRelativeBgmVolume)]; set => this[nameof(UseRelativeBgmVolume)] = value; }

        /// <summary>
        /// The default "-20" is parsed into a signed float. Like the factor above, this value is
        /// kept while UseRelativeBgmVolume is off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-20")]
        public float RelativeBgmVolumeDb { get => (float)this[nameof(RelativeBgmVolumeDb)]; set => this[nameof(RelativeBgmVolumeDb)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool EnableAacAntiNoiseFilter { get => (bool)this[nameof(EnableAacAntiNoiseFilter)]; set => this[nameof(EnableAacAntiNoiseFilter)] = value; }

        /// <summary>
        /// This factor is stored apart from EnableAacAntiNoiseFilter, so switching the filter off
        /// leaves the number unchanged.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10")]
        public int AacAntiNoiseFilterFactor { get => (int)this[nameof(AacAntiNoiseFilterFactor)]; set => this[nameof(AacAntiNoiseFilterFactor)] = value; }

        /// <summary>
        /// Every new option needs its own property carrying UserScopedSetting and a default.
        /// Without one, the store has no key to read or write.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ResampleAllSoundByPowerPoint { get => (bool)this[nameof(ResampleAllSoundByPowerPoint)]; set => this[nameof(ResampleAllSoundByPowerPoint)] = value; }
    }
}
