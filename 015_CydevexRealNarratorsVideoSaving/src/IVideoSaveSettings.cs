/*
 * Read-only video save options: resolution, frame rate, quality, codec, caption and BGM modes,
 * plus length-correction and audio filter switches.
 */
using Cydevex.RealNarrators.Media;

namespace Cydevex.RealNarrators.VideoSaving
{
    public interface IVideoSaveSettings
    {
        int VerticalResolution { get; }
        int Fps { get; }
        int Quality { get; }
        bool SavePerSlideAndConcat { get; }
        VideoCaptionMode CaptionMode { get; }
        bool ChapterPerSlide { get; }
        VideoSaveCodec Codec { get; }
        bool EnableNarrationTrackSplitting { get; }
        bool EnableVideoLengthCorrection { get; }
        int VideoLengthCorrectionFactor { get; }
        /// <summary>
        /// CreateBgm reads this to decide whether to cut a BGM track, which it does only for
        /// MixToMovie.
        /// </summary>
        VideoBgmMode BgmMode { get; }
        bool DoNotCreateBgmSlide { get; }
        bool EnableMovieAudioLengthCorrection { get; }
        bool UseRelativeBgmVolume { get; }
        float RelativeBgmVolumeDb { get; }
        bool EnableAacAntiNoiseFilter { get; }
        int AacAntiNoiseFilterFactor { get; }
        bool ResampleAllSoundByPowerPoint { get; }
    }
}
