/*
 * Writes SrtEntry values in SRT layout to a UTF-8 file with a byte order mark, sorted by start
 * time and numbered from 1, then returns the destination path. Each cue is written as an index
 * line, a timing line, the text and a blank line.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using NLog;

namespace Cydevex.RealNarrators.VideoTool.SubTitle
{
    public static class SrtWriter
    {
        static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public static async Task<string> WriteSrt(string dest, System.Collections.Generic.IEnumerable<SrtEntry> srt)
        {
            using (FileStream stream = File.Create(dest))
            using (StreamWriter w = new StreamWriter(stream, new UTF8Encoding(true)))
            {
                var i = 1;
                // Sorting by Start makes the numbers follow time order rather than input order.
                // OrderBy is stable, so cues with equal starts keep their input order.
                foreach (var entry in srt.OrderBy(x => x.Start))
                {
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
            sb.AppendLine(index.ToString());
            // For example, 1 min 2.5 s to 1 min 4 s is written as 00:01:02,500 --> 00:01:04,000.
            // Only the hours component of the time is printed.
            sb.AppendLine($@"{entry.Start:hh\:mm\:ss\,fff} --> {entry.End:hh\:mm\:ss\,fff}");
            sb.AppendLine(entry.Text);
            sb.AppendLine(string.Empty);

            return sb.ToString();
        }
    }
}
