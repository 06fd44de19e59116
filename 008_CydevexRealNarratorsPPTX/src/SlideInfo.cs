/*
 * Gathers one slide's id, its note and its snapshots of shapes, graphic frames and groups; the
 * collections passed in are stored as given.
 */
using System.Collections.Generic;

namespace Cydevex.RealNarrators.PPTX;

public class SlideInfo
{
    public SlideInfo(uint slideId, SlideNote slideNote, IReadOnlyList<SlideShape> slideShapes,
        IReadOnlyList<SlideGraphicFrame> graphicFrames, IReadOnlyList<SlideGroupShape> groupShapes)
    {
        SlideId = slideId;
        SlideNote = slideNote;
        SlideShapes = slideShapes;
        GraphicFrames = graphicFrames;
        GroupShapes = groupShapes;
    }

    public uint SlideId { get; }
    public SlideNote SlideNote { get; }
    public IReadOnlyList<SlideShape> SlideShapes { get; }
    public IReadOnlyList<SlideGraphicFrame> GraphicFrames { get; }
    public IReadOnlyList<SlideGroupShape> GroupShapes { get; }
}
