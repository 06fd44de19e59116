/*
 * Test helpers for the audio tests: a sine tone as 16-bit PCM, written to a WAV file when asked,
 * the settings the encoders read, and an FFmpeg location.
 */
using System;
using System.ComponentModel;
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.Audio.FFmpeg;
using Cydevex.RealNarrators.IO;
using NAudio.Wave;

namespace Cydevex.RealNarrators.Tests.Audio
{
    internal static class AudioFiles
    {
        public static byte[] Tone16(int sampleRate, int channels, double seconds, double hz = 140)
        {
            var frames = (int)(sampleRate * seconds);
            var bytes = new byte[frames * channels * 2];
            for (var i = 0; i < frames; i++)
            {
                var v = (short)(8000 * Math.Sin(2 * Math.PI * hz * i / sampleRate));
                for (var c = 0; c < channels; c++)
                {
                    BitConverter.TryWriteBytes(bytes.AsSpan((i * channels + c) * 2), v);
                }
            }
            return bytes;
        }

        public static string WriteTone(string path, int sampleRate, int channels, double seconds)
        {
            using var writer = new WaveFileWriter(path, new WaveFormat(sampleRate, 16, channels));
            var bytes = Tone16(sampleRate, channels, seconds);
            writer.Write(bytes, 0, bytes.Length);
            return path;
        }
    }

    internal class WaveSetting : IEncodingSetting
    {
        public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
        public Codec Codec => Codec.Wav;
        public SamplingRate WaveSamplingRate { get; set; } = SamplingRate.Sr2205;
        public BitDepth WaveBitDepth { get; set; }
        public ChannelCount WaveChannelCount { get; set; } = ChannelCount.Mono;
        public BitRate Mp3BitRate => BitRate.Br128;
        public BitRate AacBitRate => BitRate.Br128;
        public BitRate WmaBitRate => BitRate.Br128;
    }

    internal class FFmpegAt : IFFmpegEncoderSetting
    {
        public FFmpegAt(string path)
        {
            FFmpeg = path;
        }

        public string FFmpeg { get; }
        public FileSourceType FFmpegSource => FileSourceType.AbsoluteDir;
    }
}
