/*
 * Carries the choices for each codec, with change notification. Rate, depth and channel count
 * apply only to WAV, and MP3, AAC and WMA each have their own bit rate. Both AAC paths share
 * AacBitRate.
 */
using System.ComponentModel;

namespace Cydevex.RealNarrators.Audio.Encoding
{
    public interface IEncodingSetting : INotifyPropertyChanged
    {
        Codec Codec { get; }

        SamplingRate WaveSamplingRate { get; }


        BitDepth WaveBitDepth { get; }


        ChannelCount WaveChannelCount { get; }


        BitRate Mp3BitRate { get; }


        BitRate AacBitRate { get; }


        BitRate WmaBitRate { get; }
    }
}
