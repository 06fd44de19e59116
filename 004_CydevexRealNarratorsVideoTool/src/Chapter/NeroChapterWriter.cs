/*
 * Turns a list of chapters into text and writes it to a file, returning the file's path. Each
 * chapter becomes a pair of lines, CHAPTERnn=time and CHAPTERnnNAME=name. Cancellation is checked
 * before the loop, once per chapter and again before the file is opened.
 */
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators.VideoTool.Chapter
{
    public static class NeroChapterWriter
    {
        public static async Task<string> CreateChapterAsync(string dest, System.Collections.Generic.IList<ChapterSource> sources, CancellationToken token)
        {
            // Returns null and writes nothing when the destination is blank or there are no
            // sources.
            if (dest.IsNullOrWhiteSpace())
            {
                return null;
            }

            if (sources.IsNullOrEmpty())
            {
                return null;
            }

            token.ThrowIfCancellationRequested();

            var sb = new StringBuilder();
            var i = 1;

            foreach (var source in sources)
            {
                token.ThrowIfCancellationRequested();

                var name = source.Name;

                if (name.IsNullOrWhiteSpace())
                {
                    // An unnamed entry gets a name from the running counter, so the third entry
                    // becomes "chapter 3".
                    name = $"chapter {i}";
                }

                // The index is padded to at least two digits. The position is written as
                // h:mm:ss.fff, so index 3 at 1 min 5.25 s gives CHAPTER03=0:01:05.250.
                sb.AppendLine($"CHAPTER{i:00}={source.Position:h\\:mm\\:ss\\.fff}");
                sb.AppendLine($"CHAPTER{i:00}NAME={name?.Trim()}");

                i++;
            }

            token.ThrowIfCancellationRequested();

            // The whole text is built before the file is created, so a cancellation up to here
            // leaves no file behind. File.CreateText overwrites an existing file.
            using (var w = File.CreateText(dest))
            {
                await w.WriteAsync(sb.ToString()).ConfigureAwait(false);
            }

            return dest;
        }
    }
}
