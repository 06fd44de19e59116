/*
 * Immutable set of inputs for BgmMixer: the source movie and BGM files, the BGM volume and offset,
 * and the output path. It also holds the temp directory for extraction, the encoding setting, and
 * whether the extracted movie audio gets its length corrected.
 */
using System;
using System.IO;
using Cydevex.RealNarrators.Audio.Encoding;

namespace Cydevex.RealNarrators.VideoSaving.AudioChannel.BGM
{
    public sealed class BgmMixerRequest
    {
        public BgmMixerRequest(
            string movie,
            string bgm, 
            float bgmVolume, 
            string dest,
            TimeSpan bgmOffset,
            DirectoryInfo tempDirectory,
            IEncodingSetting encodingSetting,
            bool enableAudioLengthCorrection
        )
        {
            Movie = movie;
            Bgm = bgm;
            BgmVolume = bgmVolume;
            Dest = dest;
            BgmOffset = bgmOffset;
            TempDirectory = tempDirectory;
            EncodingSetting = encodingSetting;
            EnableAudioLengthCorrection = enableAudioLengthCorrection;
        }

        public string Movie { get; }

        public string Bgm { get; }

        /// <summary>
        /// Passed unchanged to AudioCutter as the cut volume.
        /// </summary>
        public float BgmVolume { get; }

        public string Dest { get; }

        /// <summary>
        /// Passed to AudioCutter as the cut offset, with the movie's video length as the cut
        /// length.
        /// </summary>
        public TimeSpan BgmOffset { get; }

        public DirectoryInfo TempDirectory { get; }

        public IEncodingSetting EncodingSetting { get; }

        public bool EnableAudioLengthCorrection { get; }
    }
}
