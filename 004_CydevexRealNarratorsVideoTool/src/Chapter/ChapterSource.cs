/*
 * Plain data for one chapter: its display name and its start position, as NeroChapterWriter reads
 * them.
 */
using System;

namespace Cydevex.RealNarrators.VideoTool.Chapter
{
    public class ChapterSource
    {
        public string Name { get; set; }

        public TimeSpan Position { get; set; }
    }
}
