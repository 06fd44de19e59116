/*
 * Builds and runs MP4Box command lines to read durations, mux tracks into a new file, extract
 * audio, video or single tracks, add chapter or subtitle files, and join files end to end. Each
 * method takes the executable from its settings argument or from the static Settings. It builds a
 * quoted argument string, runs it through ConsoleAppExec and logs stdout and stderr at trace
 * level. Settings has no default, so it must be assigned before any call that leaves out the
 * settings argument; otherwise that call throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Cydevex.RealNarrators.IO;
using NLog;

namespace Cydevex.RealNarrators.VideoTool.Mp4Box
{
    public static class Mp4BoxLauncher
    {
        private static readonly NLog.Logger _logger = LogManager.GetCurrentClassLogger();

        public static IMp4BoxVideoJoinerSettings Settings { get; set; }

        /// <summary>
        /// Runs MP4Box -info once per source, in order. Returns one duration per source at the same
        /// index, with TimeSpan.Zero wherever no duration could be parsed.
        /// </summary>
        public static async Task<IReadOnlyList<TimeSpan>> GetDurations(IList<string> sources, IMp4BoxVideoJoinerSettings settings = null)
        {
            if (settings == null) settings = Settings ?? throw new System.InvalidOperationException();

            var exe = FileSourceTypeHelper.Combine(settings.Mp4BoxSource, settings.Mp4Box);
            var ret = new List<TimeSpan>();

            foreach (var source in sources)
            {
                var arg = $"\"{source}\" -info";

                // Sources are probed one at a time, so the total time grows with the number of
                // files.
                var (stdOut, stdErr) = await ConsoleAppExec.Execute(exe, arg).ConfigureAwait(false);

                var duration = ParseDuration(stdOut, stdErr);

                ret.Add(duration);
            }

            return ret;
        }

        public static async Task MuxToMp4(IEnumerable<string> source, string dest, IMp4BoxVideoJoinerSettings settings = null)
        {
            if (settings == null) settings = Settings ?? throw new System.InvalidOperationException();

            var exe = FileSourceTypeHelper.Combine(settings.Mp4BoxSource, settings.Mp4Box);
            var arg = new StringBuilder();

            // Each input becomes an -add "path" argument, so inputs a and b give -add "a" -add "b"
            // -new "out". An empty sequence leaves only the -new part.
            arg.Append(string.Join(" ", source.Select(x => $"-add \"{x}\"")));

            arg.Append($" -new \"{dest}\"");

            var (stdOut, stdErr) = await ConsoleAppExec.Execute(exe, arg.ToString()).ConfigureAwait(false);

            _logger.Trace("StdOut: " + stdOut);
            _logger.Trace("StdErr: " + stdErr);
        }

        public static async Task MuxToMp4(string audio, string video, string dest, IMp4BoxVideoJoinerSettings settings = null)
        {
            if (settings == null) settings = Settings ?? throw new System.InvalidOperationException();

            var exe = FileSourceTypeHelper.Combine(settings.Mp4BoxSource, settings.Mp4Box);
            // The #audio and #video suffixes take only that kind of track from each file.
            var arg = $"-add \"{audio}#audio\" -add \"{video}#video\" -new \"{dest}\"";

            var (stdOut, stdErr) = await ConsoleAppExec.Execute(exe, arg).ConfigureAwait(false);

            _logger.Trace("StdOut: " + stdOut);
            _logger.Trace("StdErr: " + stdErr);
        }

        public static async Task ExtractAudio(string source, string dest, IMp4BoxVideoJoinerSettings settings = null)
        {
            if (settings == null) settings = Settings ?? throw new System.InvalidOperationException();

            var exe = FileSourceTypeHelper.Combine(settings.Mp4BoxSource, settings.Mp4Box);
            // Copies only the audio track of the source into a newly created destination file.
            var arg = $"-add \"{source}#audio\" -new \"{dest}\"";

            var (stdOut, stdErr) = await ConsoleAppExec.Execute(exe, arg).ConfigureAwait(false);

            _logger.Trace("StdOut: " + stdOut);
            _logger.Trace("StdErr: " + stdErr);
        }

        public static async Task ExtractVideo(string source, string dest, IMp4BoxVideoJoinerSettings settings = null)
        {
            if (settings == null) settings = Settings ?? throw new System.InvalidOperationException();

            var exe = FileSourceTypeHelper.Combine(settings.Mp4BoxSource, settings.Mp4Box);
            // Copies only the video track of the source into a newly created destination file.
            var arg = $"-add \"{source}#video\" -new \"{dest}\"";

            var (stdOut, stdErr) = await ConsoleAppExec.Execute(exe, arg).ConfigureAwait(false);

            _logger.Trace("StdOut: " + stdOut);
            _logger.Trace("StdErr: " + stdErr);
        }

        public static async Task AddChapterAsync(string source, string chapter, string dest, IMp4BoxVideoJoinerSettings settings = null)
        {
            if (settings == null) settings = Settings ?? throw new System.InvalidOperationException();

            var exe = FileSourceTypeHelper.Combine(settings.Mp4BoxSource, settings.Mp4Box);
            // -chap imports the chapter file into the source, and -out names the file the result
            // is written to.
            var arg = $"\"{source}\" -chap \"{chapter}\" -out \"{dest}\"";

            var (stdOut, stdErr) = await ConsoleAppExec.Execute(exe, arg).ConfigureAwait(false);

            _logger.Trace("StdOut: " + stdOut);
            _logger.Trace("StdErr: " + stdErr);
        }

        public static async Task AddSubTitleAsync(string source, string subtitle, string dest, IMp4BoxVideoJoinerSettings settings = null)
        {
            if (settings == null) settings = Settings ?? throw new System.InvalidOperationException();

            var exe = FileSourceTypeHelper.Combine(settings.Mp4BoxSource, settings.Mp4Box);
            // The subtitle file is added as a track, and the result is written to dest.
            var arg = $"\"{source}\" -add \"{subtitle}\" -out \"{dest}\"";

            var (stdOut, stdErr) = await ConsoleAppExec.Execute(exe, arg).ConfigureAwait(false);

            _logger.Trace("StdOut: " + stdOut);
            _logger.Trace("StdErr: " + stdErr);
        }

        public static async Task JoinAsync(string destFile, IList<string> sources, IMp4BoxVideoJoinerSettings settings = null)
        {
            if (settings == null) settings = Settings ?? throw new System.InvalidOperationException();

            var exe = FileSourceTypeHelper.Combine(settings.Mp4BoxSource, settings.Mp4Box);
            // The argument string comes from CreateConcatArg, so the order of sources sets the
            // playback order of the joined file.
            var cat = CreateConcatArg(sources, destFile);

            var (stdOut, stdErr) = await ConsoleAppExec.Execute(exe, cat).ConfigureAwait(false);

            _logger.Trace("StdOut: " + stdOut);
            _logger.Trace("StdErr: " + stdErr);
        }

        public static async Task ExtractTrack(string source, int trackId, string dest, IMp4BoxVideoJoinerSettings settings = null)
        {
            if (settings == null) settings = Settings ?? throw new System.InvalidOperationException();

            var exe = FileSourceTypeHelper.Combine(settings.Mp4BoxSource, settings.Mp4Box);
            // -single writes only the track with this id to dest.
            var arg = $"-single {trackId} \"{source}\" -out \"{dest}\"";

            var (stdOut, stdErr) = await ConsoleAppExec.Execute(exe, arg).ConfigureAwait(false);

            _logger.Trace("StdOut: " + stdOut);
            _logger.Trace("StdErr: " + stdErr);
        }

        /// <summary>
        /// The first source is added with -add and each later one is appended with -cat, then -new
        /// names the output. For example, a, b, c give -add "a" -cat "b" -cat "c" -new  "out". With
        /// an empty list, only -new and the destination remain.
        /// </summary>
        private static string CreateConcatArg(IList<string> sources, string destFile)
        {
            var args = new StringBuilder();

            for (var i = 0; i < sources.Count; i++)
            {
                if (i == 0)
                {
                    args.Append("-add");
                }
                else
                {
                    args.Append("-cat");
                }
                args.Append(" \"");
                args.Append(sources[i]);
                args.Append("\" ");
            }

            args.Append("-new");
            args.Append(" ");
            args.Append(" \"");
            args.Append(destFile);
            args.Append("\" ");

            return args.ToString();
        }

        /// <summary>
        /// Takes the text after "Media Duration" and whitespace, up to the next whitespace,
        /// searching stderr first and then stdout. The text counts only if TimeSpan.TryParse
        /// accepts it, so "Media Duration 00:01:02.500 " gives 1 min 2.5 s. If neither stream
        /// yields a value, returns TimeSpan.Zero.
        /// </summary>
        private static TimeSpan ParseDuration(string stdOut, string stdErr)
        {
            {
                var m = Regex.Match(stdErr, @"(?<=Media Duration\s+).*?(?=\s+)");

                if (m.Success && TimeSpan.TryParse(m.Value, out var v))
                {
                    return v;
                }
            }

            {
                var m = Regex.Match(stdOut, @"(?<=Media Duration\s+).*?(?=\s+)");

                if (m.Success && TimeSpan.TryParse(m.Value, out var v))
                {
                    return v;
                }
            }

            return TimeSpan.Zero;
        }
    }
}
