/*
 * Makes a standalone, settable copy of an IVideoSaveSettings. The constructor reads each of the
 * source's eighteen properties once and stores it in a matching auto-property here. Later writes
 * to the copy leave the source untouched, and later changes to the source are not seen here.
 */
using Cydevex.RealNarrators.PptApp;

namespace Cydevex.RealNarrators.VideoSaving
{
    /// <summary>
    /// Has no access modifier, so it is internal and can only be created inside this assembly.
    /// </summary>
    class VideoSaveSettings: IVideoSaveSettings
    {
        public int VerticalResolution { get; set; }

        public int Fps { get; set; }

        public int Quality { get; set; }

        public bool SavePerSlideAndConcat { get; set; }

        public VideoCaptionMode CaptionMode { get; set; }

        public bool ChapterPerSlide { get; set; }

        public VideoSaveCodec Codec { get; set; }

        public bool EnableNarrationTrackSplitting { get;  set; }

        public bool EnableVideoLengthCorrection { get; set; }

        public int VideoLengthCorrectionFactor { get; set; }

        public VideoBgmMode BgmMode { get; set; }

        public bool UseRelativeBgmVolume { get; set; }

        public bool EnableMovieAudioLengthCorrection { get; set; }

        public bool DoNotCreateBgmSlide { get; set; }

        public float RelativeBgmVolumeDb { get; set; }

        public bool EnableAacAntiNoiseFilter { get;  set; }

        public int AacAntiNoiseFilterFactor { get;  set; }

        public bool ResampleAllSoundByPowerPoint { get; set; }

        /// <summary>
        /// The source must not be null, since the first property read would throw a
        /// NullReferenceException before anything is stored.
        /// </summary>
        public VideoSaveSettings(IVideoSaveSettings videoSaveSettings)
        {
            // The assignments are independent, so their order, which differs slightly from the
            // declarations, has no effect. A property added to this class must also be copied
            // here, or it stays at its default value.
            VerticalResolution = videoSaveSettings.VerticalResolution;
            Fps = videoSaveSettings.Fps;
            Quality = videoSaveSettings.Quality;
            SavePerSlideAndConcat = videoSaveSettings.SavePerSlideAndConcat;
            CaptionMode = videoSaveSettings.CaptionMode;
            ChapterPerSlide = videoSaveSettings.ChapterPerSlide;
            Codec = videoSaveSettings.Codec;
            EnableNarrationTrackSplitting = videoSaveSettings.EnableNarrationTrackSplitting;
            EnableVideoLengthCorrection = videoSaveSettings.EnableVideoLengthCorrection;
            VideoLengthCorrectionFactor = videoSaveSettings.VideoLengthCorrectionFactor;
            BgmMode = videoSaveSettings.BgmMode;
            UseRelativeBgmVolume = videoSaveSettings.UseRelativeBgmVolume;
            DoNotCreateBgmSlide = videoSaveSettings.DoNotCreateBgmSlide;
            EnableMovieAudioLengthCorrection = videoSaveSettings.EnableMovieAudioLengthCorrection;
            RelativeBgmVolumeDb = videoSaveSettings.RelativeBgmVolumeDb;
            EnableAacAntiNoiseFilter = videoSaveSettings.EnableAacAntiNoiseFilter;
            AacAntiNoiseFilterFactor = videoSaveSettings.AacAntiNoiseFilterFactor;
            ResampleAllSoundByPowerPoint = videoSaveSettings.ResampleAllSoundByPowerPoint;
        }
    }
}
