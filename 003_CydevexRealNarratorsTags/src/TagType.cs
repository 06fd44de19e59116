/*
 * Kinds of voice tag; Range is another name for OriginalRange.
 */
namespace Cydevex.RealNarrators.Tags
{
    public enum TagType
    {
        Hitachi,
        Sapi,
        Original,
        OriginalRange,
        Range = OriginalRange
    }
}
