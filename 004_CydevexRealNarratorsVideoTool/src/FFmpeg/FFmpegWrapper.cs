/*
 * Drives an ffmpeg executable through ConsoleAppExec. Initialize runs ffmpeg to list its demuxers
 * and muxers and stores two flags: whether ASF muxing and whether ASF concatenation look
 * supported. MuxAsf copies the video of one file and the audio of another into a new file.
 * ConcatAsync joins files through a temporary concat list. Every operation uses the settings it is
 * given or else the static Settings, and combines the source type and path into the executable
 * path. Until Initialize runs, both flags stay false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.IO;

namespace Cydevex.RealNarrators.VideoTool.FFmpeg
{
    public static class FFmpegWrapper
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Shared default for calls that pass no settings. If it is set to null, MuxAsf and
        /// ConcatAsync throw InvalidOperationException and Initialize reports no support.
        /// </summary>
        public static IFFmpegSetting Settings { get; set; } = new FFmpegSetting();

        public static bool AsfMuxSupported { get; private set; }

        public static bool AsfConcatSupported { get; private set; }

        public static async Task Initialize(IFFmpegSetting settings = null)
        {
            if (settings == null)
            {
                settings = Settings;
            }

            // The two probes run one after the other, and each one starts ffmpeg twice.
            AsfMuxSupported = await CheckAsfMuxSupported(settings);

            AsfConcatSupported = await CheckAsfJoinSupported(settings);

            Logger.Info($"FFmpegサポート Mux: {AsfMuxSupported}, Concat: {AsfConcatSupported}");
        }

        public static async Task<string> MuxAsf(string video, string audio, string outVideo, IFFmpegSetting settings = null)
        {
            if (settings == null) settings = Settings ?? throw new System.InvalidOperationException();

            var exe = FileSourceTypeHelper.Combine(settings.FFmpegSource, settings.FFmpeg);
            // -y overwrites the output. -map 0:v takes video only from the first input and -map
            // 1:a takes audio only from the second. -codec copy keeps the streams without
            // re-encoding. Each path is quoted so that spaces survive.
            var arg = "-y -i " + WrapPath(video) + " -i " + WrapPath(audio) + " -map 0:v -map 1:a -codec copy " + WrapPath(outVideo);

            var (stdOut, stdErr) = await ConsoleAppExec.Execute(exe, arg).ConfigureAwait(false);

            Logger.Trace("StdOut: " + stdOut);
            Logger.Trace("StdErr: " + stdErr);

            // Returns the requested output path without checking that ffmpeg produced the file.
            return outVideo;
        }

        public static async Task ConcatAsync(string destFile, IList<string> sources, IFFmpegSetting settings = null)
        {
            if (settings == null) settings = Settings ?? throw new System.InvalidOperationException();

            var exe = FileSourceTypeHelper.Combine(settings.FFmpegSource, settings.FFmpeg);
            var concatSource = FilesToConcatSourceFile(sources);

            Logger.Debug("Create concat source " + concatSource);

            // -f concat reads the list file as input, -safe 0 lets it accept any path listed, and
            // -c copy joins the files without re-encoding.
            var arg = "-y -f concat -safe 0 -i " + WrapPath(concatSource) + " -c copy " + WrapPath(destFile);

            try
            {
                var (stdOut, stdErr) = await ConsoleAppExec.Execute(exe, arg).ConfigureAwait(false);

                Logger.Trace("StdOut: " + stdOut);
                Logger.Trace("StdErr: " + stdErr);
            }
            finally
            {
                // The temporary list file is deleted whether ffmpeg succeeds or throws.
                File.Delete(concatSource);
            }
        }

        /// <summary>
        /// Reports false instead of throwing when the settings are null, when the executable is
        /// missing, or when running it raises any exception.
        /// </summary>
        private static async Task<bool> CheckAsfMuxSupported(IFFmpegSetting settings)
        {
            if (settings == null)
            {
                return false;
            }

            try
            {
                var exe = FileSourceTypeHelper.Combine(settings.FFmpegSource, settings.FFmpeg);

                if (!File.Exists(exe))
                {
                    return false;
                }

                var (stdOut1, _) = await ConsoleAppExec.Execute(exe, "-demuxers").ConfigureAwait(false);
                var (stdOut2, _) = await ConsoleAppExec.Execute(exe, "-muxers").ConfigureAwait(false);

                // Needs " asf ", spaces included, in both the demuxer and the muxer listings. The
                // spaces stop longer names that contain asf from matching.
                return stdOut1.Contains(" asf ") && stdOut2.Contains(" asf ");
            }
            catch (Exception e)
            {
                Logger.Trace(e);
                return false;
            }
        }

        private static async Task<bool> CheckAsfJoinSupported(IFFmpegSetting settings)
        {
            if (settings == null)
            {
                return false;
            }

            try
            {
                var exe = FileSourceTypeHelper.Combine(settings.FFmpegSource, settings.FFmpeg);

                if (!File.Exists(exe))
                {
                    return false;
                }

                var (stdOut1, _) = await ConsoleAppExec.Execute(exe, "-demuxers").ConfigureAwait(false);
                var (stdOut2, _) = await ConsoleAppExec.Execute(exe, "-muxers").ConfigureAwait(false);

                // Same probe as for muxing, but the demuxer listing must also contain " concat ".
                return stdOut1.Contains(" asf ") && stdOut1.Contains(" concat ") && stdOut2.Contains(" asf ");
            }
            catch (Exception e)
            {
                Logger.Trace(e);
                return false;
            }
        }

        /// <summary>
        /// Writes one line per file, in the form file 'path', to a new temp file. The file is UTF-8
        /// without a byte order mark and uses LF line ends. Returns the temp path, which the caller
        /// must delete.
        /// </summary>
        private static string FilesToConcatSourceFile(IList<string> files)
        {
            var t = Path.GetTempFileName();

            using (var fs = File.OpenWrite(t))
            using (var sw = new StreamWriter(fs, new UTF8Encoding(false)))
            {
                foreach (var file in files)
                {
                    sw.Write("file");
                    sw.Write(" ");
                    sw.Write("'");
                    // A single quote inside a path is closed, escaped and reopened, so it's is
                    // written as 'it'\''s'. A null entry is written as file ''.
                    sw.Write(file?.Replace("'", @"'\''"));
                    sw.Write("'");
                    sw.Write("\n");
                }
            }

            return t;
        }

        /// <summary>
        /// Wraps the path in double quotes so it stays one argument even when it contains spaces.
        /// </summary>
        private static string WrapPath(string path) => "\"" + path + "\"";
    }
}
