/*
 * Drives an external FFmpeg executable, located by combining the setting's source and file name,
 * to probe for and use its AAC encoder. IsSupported runs ffmpeg -encoders and looks for an aac
 * entry after the "Encoders:" header. It answers false on a null setting, a missing file or any
 * exception. EncodeAac transcodes a file to stereo 44.1 kHz AAC at the given bit rate. Both go
 * through Execute, which collects stdout and stderr and logs and rethrows a process failure.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Cysharp.Diagnostics;
using NLog;
using Cydevex.RealNarrators.IO;

namespace Cydevex.RealNarrators.Audio.FFmpeg
{
    public static class FFmpegAacEncoder
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public static IFFmpegEncoderSetting? FFmpegEncoderSetting { get; set; } = new FFmpegEncoderSetting();

        /// <summary>
        /// An explicit settings argument wins; otherwise the static FFmpegEncoderSetting is used,
        /// and if that is also null the answer is false.
        /// </summary>
        public static async Task<bool> IsSupported(IFFmpegEncoderSetting? settings = null)
        {
            if (settings == null)
            {
                settings = FFmpegEncoderSetting;
            }

            if (settings == null)
            {
                return false;
            }

            try
            {
                var exe = FileSourceTypeHelper.Combine(settings.FFmpegSource, settings.FFmpeg);
                if (!File.Exists(exe))
                {
                    Logger.Info($"FFmpeg AAC Encoderチェック:ファイルなし");
                    return false;
                }

                var arg = "-encoders";
                var (stdOut, _) = await Execute(exe, arg);
                // The leading space in " aac" means a listed name where aac follows an underscore
                // or letters does not count as a match.
                var b = new StringSegment(stdOut).MoveStart("Encoders:", StringComparison.OrdinalIgnoreCase)
                    .Contains(" aac", StringComparison.OrdinalIgnoreCase);
                Logger.Info($"FFmpeg AAC Encoderチェック:チェック終了 サポート={b}");
                return b;
            }
            catch (Exception e)
            {
                Logger.Error(e, $"FFmpeg AAC Encoderチェック:チェックエラー");
                return false;
            }
        }

        public static async Task<string> EncodeAac(string source, string dest, int bitRate, IFFmpegEncoderSetting? settings = null)
        {
            if (settings == null)
            {
                // With no argument and a null static setting there is no executable to run, so
                // this throws InvalidOperationException.
                settings = FFmpegEncoderSetting ?? throw new InvalidOperationException();
            }

            var exe = FileSourceTypeHelper.Combine(settings.FFmpegSource, settings.FFmpeg);
            // -y overwrites an existing dest, -vn drops any video stream, and bitRate is passed as
            // bits per second. Paths are wrapped in double quotes so spaces in them survive
            // argument splitting.
            var arg = $"-y -i {WrapPath(source)} -vn -c:a aac -ab {bitRate} -ar 44100 -ac 2 {WrapPath(dest)}";
            await Execute(exe, arg).ConfigureAwait(false);
            return dest;
        }

        private static string WrapPath(string path)
        {
            return "\"" + path + "\"";
        }

        private static async Task<(string stdOut, string stdErr)> Execute(string exe, string arg)
        {
            Logger.Trace("exe: " + exe + ", arg : " + arg);
            var outBuf = new StringBuilder();
            var errBuf = new StringBuilder();
            // Standard output and standard error are drained on two separate tasks, so neither
            // pipe fills up and stalls the process while the other is being read.
            var (process, stdOut, stdError) = ProcessX.GetDualAsyncEnumerable(exe, arg, null, null, System.Text.Encoding.UTF8);
            var outTask = Task.Run(async () =>
            {
                await foreach (var item in stdOut)
                {
                    outBuf.AppendLine(item);
                }
            });
            var errTask = Task.Run(async () =>
            {
                await foreach (var item in stdError)
                {
                    errBuf.AppendLine(item);
                }
            });
            try
            {
                // Waits for both streams to end. A ProcessErrorException raised while reading is
                // logged with its exit code and rethrown to the caller.
                await Task.WhenAll(outTask, errTask);
            }
            catch (ProcessErrorException ex)
            {
                Logger.Error(ex, "ERROR, ExitCode: " + ex.ExitCode);
                throw;
            }

            return (outBuf.ToString(), errBuf.ToString());
        }
    }
}
