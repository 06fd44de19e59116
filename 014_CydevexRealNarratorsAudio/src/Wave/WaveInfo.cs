/*
 * Reports the play length of audio, either from a WAV file or from raw PCM bytes with a given
 * format; for raw data, 88200 bytes at 44.1 kHz 16-bit mono come out as 1 second. The stream is
 * disposed before the method returns.
 */
using System;

using NAudio.Wave;


namespace Cydevex.RealNarrators.Audio.Wave
{
    public static class WaveInfo
    {

        public static TimeSpan GetTotalTime(string waveFile)
        {
            using var wr = new WaveFileReader(waveFile);
            return wr.TotalTime;
        }

        public static TimeSpan GetTotalTime(byte[] waveData, int sampleRate, int bitDepth, int channel)
        {
            var form = new WaveFormat(sampleRate, bitDepth, channel);
            using var wr = new RawSourceWaveStream(waveData, 0, waveData.Length, form);

            return wr.TotalTime;
        }

    }

}
