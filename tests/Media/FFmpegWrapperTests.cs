/*
 * Runs FFmpegWrapper against the ffmpeg and ffprobe installed under /usr/bin: feature detection by
 * Initialize, joining generated WMV clips, and the failure on a missing source. The clips are made
 * and measured by calling the executables directly through Run.
 */
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Cydevex.RealNarrators.IO;
using Cydevex.RealNarrators.VideoTool.FFmpeg;
using Cysharp.Diagnostics;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Media
{
    public class FFmpegWrapperTests
    {
        sealed class Setting : IFFmpegSetting
        {
            public Setting(string path) => FFmpeg = path;

            public string FFmpeg { get; }

            public FileSourceType FFmpegSource => FileSourceType.AbsoluteDir;
        }

        static readonly Setting Debian = new Setting("/usr/bin/ffmpeg");

        static string Run(string exe, string args)
        {
            // Stdout is read asynchronously while stderr is drained synchronously, so neither pipe
            // can fill up and stall the child before WaitForExit returns.
            using var p = Process.Start(new ProcessStartInfo(exe, args) { RedirectStandardOutput = true, RedirectStandardError = true });
            var output = p.StandardOutput.ReadToEndAsync();
            p.StandardError.ReadToEnd();
            p.WaitForExit();
            return output.Result;
        }

        static string Clip(string dir, string name)
        {
            var path = Path.Combine(dir, name);
            // Writes a one-second 32x32 test pattern at 10 frames per second, encoded as WMV2, to
            // the given path, overwriting any file there.
            Run("/usr/bin/ffmpeg", $"-y -f lavfi -i testsrc=duration=1:size=32x32:rate=10 -c:v wmv2 \"{path}\"");
            return path;
        }

        static string TempDir() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        [Fact]
        public async Task InitializeFindsAsfAndConcatOnlyWhereFFmpegIs()
        {
            // Initialize sets static flags, so the second call with a path that does not exist
            // must turn both back off.
            await FFmpegWrapper.Initialize(Debian);
            Assert.True(FFmpegWrapper.AsfMuxSupported);
            Assert.True(FFmpegWrapper.AsfConcatSupported);

            await FFmpegWrapper.Initialize(new Setting("/nonexistent/ffmpeg"));
            Assert.False(FFmpegWrapper.AsfMuxSupported);
            Assert.False(FFmpegWrapper.AsfConcatSupported);
        }

        [Fact]
        public async Task ConcatJoinsTwoWmvClips()
        {
            var dir = TempDir();
            var dest = Path.Combine(dir, "joined.wmv");

            // The apostrophe in the first file name checks that a quote inside a source path
            // survives the join.
            await FFmpegWrapper.ConcatAsync(dest, new[] { Clip(dir, "a'1.wmv"), Clip(dir, "b.wmv") }, Debian);

            // ffprobe prints the bare duration in seconds with a dot, hence the invariant culture;
            // two one-second clips should give about 2, with room for container rounding.
            var seconds = double.Parse(Run("/usr/bin/ffprobe", $"-v error -show_entries format=duration -of csv=p=0 \"{dest}\""), CultureInfo.InvariantCulture);
            Assert.InRange(seconds, 1.8, 2.5);
            Directory.Delete(dir, true);
        }

        [Fact]
        public async Task ConcatOfMissingSourcesThrowsWithoutOutput()
        {
            var dir = TempDir();
            var dest = Path.Combine(dir, "joined.wmv");

            // A missing source makes ffmpeg fail; the wrapper must surface that as
            // ProcessErrorException and leave no file at the destination.
            await Assert.ThrowsAsync<ProcessErrorException>(() => FFmpegWrapper.ConcatAsync(dest, new[] { Path.Combine(dir, "none.wmv") }, Debian));

            Assert.False(File.Exists(dest));
            Directory.Delete(dir, true);
        }
    }
}
