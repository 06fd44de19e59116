/*
 * Writes a WaveStream to a WAV file in a folder on the desktop for inspection, in builds that
 * define DEBUG only, and then restores the stream's position so later reads are unaffected.
 */
using System;
using System.Diagnostics;
using System.IO;

using NAudio.Wave;

using Cydevex.RealNarrators.Extensions.IO;

namespace Cydevex.RealNarrators.Audio.Wave
{
    internal static class WaveStreamDump
    {
        [Conditional("DEBUG")]
        public static void Dump(WaveStream ws, string folder)
        {
            var cur = ws.Position;

            // The folder is created when it is missing, and the file name comes from
            // GetNumberedFile with dumpWave and .wav.
            using (var overallAudioFs = File.Create(Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), folder)).GetNumberedFile("dumpWave", ".wav").FullName))
            {
                WaveFileWriter.WriteWavFileToStream(overallAudioFs, ws);
            }

            ws.Position = cur;
        }
    }

}
