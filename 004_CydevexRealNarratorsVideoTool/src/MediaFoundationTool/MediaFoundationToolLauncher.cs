/*
 * Runs the external MediaFoundationTool with its asf subcommand to combine one audio file and one
 * video file into a destination file. It uses the settings it is given or else the static default,
 * and logs the tool's output at trace level.
 */
using System.Threading.Tasks;
using Cydevex.RealNarrators.IO;
using Cydevex.RealNarrators.VideoTool.Mp4Box;
using NLog;

namespace Cydevex.RealNarrators.VideoTool.MediaFoundationTool
{
    public static class MediaFoundationToolLauncher
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public static IMediaFoundationToolSettings Settings { get; set; } = new MediaFoundationToolSettings();

        public static async Task MuxToAsf(string audio, string video, string dest, IMediaFoundationToolSettings settings = null)
        {
            if (settings == null) settings = Settings ?? throw new System.InvalidOperationException();

            // The source type is read from the property named Mp4BoxSource on these settings.
            var exe = FileSourceTypeHelper.Combine(settings.Mp4BoxSource, settings.MediaFoundationTool);
            // Each path is quoted so that spaces survive. The tool's output is only logged and is
            // never checked.
            var arg = $"asf -a \"{audio}\" -v \"{video}\" -o \"{dest}\"";

            var (stdOut, stdErr) = await ConsoleAppExec.Execute(exe, arg).ConfigureAwait(false);

            _logger.Trace("StdOut: " + stdOut);
            _logger.Trace("StdErr: " + stdErr);
        }
    }
}
