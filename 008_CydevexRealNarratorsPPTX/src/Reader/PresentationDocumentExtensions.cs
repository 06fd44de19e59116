/*
 * Locates slides in a presentation through the SlideIdList, which fixes slide order. A slide can
 * be found by numeric id or by zero-based position, and its SlideId is mapped to a SlidePart
 * through the presentation part's relationships. GetSlideIds returns an empty sequence when any
 * part of the chain is missing, which keeps the lookups from failing on incomplete documents.
 */
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;

namespace Cydevex.RealNarrators.PPTX.Reader;

public static class PresentationDocumentExtensions
{
    /// <summary>
    /// Returns the zero-based position in slide order, or -1 when no slide has this id, because
    /// IndexOf(null) finds nothing. For example, ids [256, 258, 257] and slideId 257 give 2.
    /// </summary>
    public static int GetSlideIndex(this PresentationDocument pptx, uint slideId)
    {
        var ids = pptx.GetSlideIds().ToList();
        var id = ids.FirstOrDefault(x => x.Id == slideId);
        return ids.IndexOf(id);
    }

    /// <summary>
    /// 指定したスライドIDのスライドパートを取得する
    /// </summary>
    public static SlidePart GetSlidePartById(this PresentationDocument pptx, uint slideId)
    {
        // Returns null when no slide has this id.
        var id = pptx.GetSlideIds().FirstOrDefault(x => x.Id.Value == slideId);
        if (id is null)
        {
            return null;
        }

        return GetSlidePart(pptx, id);
    }

    /// <summary>
    /// 指定した位置にあるスライドのスライドパートを取得する
    /// </summary>
    public static SlidePart GetSlideByIndex(this PresentationDocument pptx, int index)
    {
        // An index that is negative or past the last slide gives null instead of throwing.
        var id = pptx.GetSlideIds().ElementAtOrDefault(index);
        if (id is null)
        {
            return null;
        }

        return GetSlidePart(pptx, id);
    }

    /// <summary>
    /// 指定したSlideIdに対応する<see cref="SlidePart"/>を取得する。
    /// </summary>
    public static SlidePart GetSlidePart(this PresentationDocument document, SlideId id)
    {
        // GetPartById throws when the relationship id is not found. A related part that is not a
        // slide gives null through the as cast.
        return document.PresentationPart.GetPartById(id.RelationshipId) as SlidePart;
    }

    /// <summary>
    /// スライドIDを取得する
    /// </summary>
    /// <param name="document">対象のドキュメント</param>
    /// <param name="id">対象のスライドID</param>
    /// <returns>スライドID</returns>
    public static SlideId? GetSlideId(this PresentationDocument document, uint id)
    {
        // Each step is null-conditional, so a missing presentation part, presentation or list
        // gives null.
        var ids = document?.PresentationPart?.Presentation?.SlideIdList?.Elements<SlideId>();
        return ids?.FirstOrDefault(x => x.Id.Value == id);
    }

    /// <summary>
    /// スライドIDの列挙を返す
    /// </summary>
    /// <param name="document">対象のドキュメント</param>
    public static IEnumerable<SlideId> GetSlideIds(this PresentationDocument document)
    {
        var ids = document?.PresentationPart?.Presentation?.SlideIdList?.Elements<SlideId>();
        return ids ?? Enumerable.Empty<SlideId>();
    }
}
