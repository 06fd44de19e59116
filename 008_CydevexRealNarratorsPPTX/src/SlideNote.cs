/*
 * Pairs a slide id with the note text for that slide.
 */
namespace Cydevex.RealNarrators.PPTX;

public class SlideNote
{
    public SlideNote(uint slideId, string note)
    {
        SlideId = slideId;
        Note = note;
    }

    public uint SlideId { get; }

    public string Note { get; }

    public override string ToString() => $"{nameof(SlideId)}: {SlideId}, {nameof(Note)}: {Note}";
}
