/*
 * The slides of one file chosen for a task (a slide show, an embedding, a save), kept in the
 * order of the presentation.
 */
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators
{
    public class RnSlideRange
    {
        private readonly HashSet<uint> _selected = new HashSet<uint>();

        /// <summary>A range of the file with no slide chosen yet.</summary>
        public RnSlideRange(RnFile rnFile)
        {
            RnFile = rnFile;
        }

        public static RnSlideRange All(RnFile rnFile)
        {
            var range = new RnSlideRange(rnFile);
            range.SelectAll();
            return range;
        }

        public RnFile RnFile { get; }

        /// <summary>The chosen slide ids in slide order.</summary>
        public IReadOnlyList<uint> SlideIds => GetSlides().Select(x => x.SlideId).ToList();

        public void SelectAll()
        {
            foreach (var slide in RnFile.RnSlides) _selected.Add(slide.SlideId);
        }

        /// <summary>Chooses the slide and every slide after it.</summary>
        public void SelectAllFrom(uint slideId)
        {
            foreach (var slide in RnFile.RnSlides.SkipWhile(x => x.SlideId != slideId)) _selected.Add(slide.SlideId);
        }

        public void AddSelection(uint slideId)
        {
            _selected.Add(slideId);
        }

        public IEnumerable<RnSlide> GetSlides() => RnFile.RnSlides.Where(x => _selected.Contains(x.SlideId));

        public override string ToString() => $"{RnFile}: {string.Join(",", SlideIds)}";
    }
}
