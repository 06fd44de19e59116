/*
 * Readings that are embedded or listed together: a group ends after a reading that ends a line in
 * the newline split mode (AutoReadingInfo.Split), so each line gets its own narration and
 * caption; otherwise all readings form one group. ConcatRead/ConcatShow join their texts.
 */
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.TextProcessing
{
    public static class ReadingInfoGrouping
    {
        public static IEnumerable<IReadOnlyList<IReadingInfo>> GroupReadingInfos(this IEnumerable<IReadingInfo> infos)
        {
            var group = new List<IReadingInfo>();
            foreach (var info in infos)
            {
                group.Add(info);
                if (info is AutoReadingInfo auto && auto.Split)
                {
                    yield return group;
                    group = new List<IReadingInfo>();
                }
            }
            if (group.Count > 0)
            {
                yield return group;
            }
        }

        public static string ConcatRead(this IEnumerable<IReadingInfo> infos)
        {
            return string.Concat(infos.Select(x => x.Read));
        }

        public static string ConcatShow(this IEnumerable<IReadingInfo> infos)
        {
            return string.Concat(infos.Select(x => x.Show));
        }
    }
}
