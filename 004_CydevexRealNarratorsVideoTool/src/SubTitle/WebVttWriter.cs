/*
 * Writes SrtEntry values as a WebVTT file and returns the destination path. The file starts with a
 * header and a blank line, followed by cues sorted by start time and numbered from 1. Cue times
 * use a period before the milliseconds. Text lines are HTML-escaped and each one is prefixed with
 * "- ".
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators.VideoTool.SubTitle
{
    public static class WebVttWriter
    {
        static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public static async Task<string> WriteWebVtt(string dest, System.Collections.Generic.IEnumerable<SrtEntry> srt)
        {
            using (var stream = File.Create(dest))
            using (var w = new StreamWriter(stream, new UTF8Encoding(true)))
            {
                // The header is WEBVTT followed by a space, then an empty line before the first
                // cue.
                await w.WriteAsync("WEBVTT").ConfigureAwait(false);
                await w.WriteAsync(" ").ConfigureAwait(false);
                await w.WriteLineAsync().ConfigureAwait(false);
                await w.WriteLineAsync().ConfigureAwait(false);

                var i = 1;
                foreach (var entry in srt.OrderBy(x => x.Start))
                {
                    // An entry with null text is skipped and doesn't use up a number, so the
                    // numbering stays continuous.
                    if (entry.Text == null)
                    {
                        continue;
                    }

                    var line = GetEntry(entry, i);

                    Logger.Trace($"Writing entry:\r\n{entry}\r\n-->\r\n{line}");

                    await w.WriteAsync(line).ConfigureAwait(false);
                    i++;
                }
            }

            return dest;
        }

        static string GetEntry(SrtEntry entry, int index)
        {
            var sb = new StringBuilder();
            sb.AppendLine($"{index}");
            sb.AppendLine($@"{entry.Start:hh\:mm\:ss\.fff} --> {entry.End:hh\:mm\:ss\.fff}");

            var lines = entry.Text.SplitByLineBreak();

            foreach (var line in lines)
            {
                // & is replaced first so that the entities added for < and > are not escaped a
                // second time. For example, a<b&c becomes a&lt;b&amp;c.
                var l = line.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").RemoveNewLine();

                // Empty lines are dropped, because in WebVTT a blank line inside a cue would end
                // that cue early.
                if (!l.IsNullOrEmpty())
                {
                    sb.Append("- ");
                    sb.AppendLine(l);
                }
            }

            sb.AppendLine();
            return sb.ToString();
        }
    }
}
