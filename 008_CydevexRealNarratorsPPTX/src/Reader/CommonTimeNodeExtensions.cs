/*
 * Reads the iteration settings of a PowerPoint animation time node. GetIterateOption returns a tag
 * plus an optional number: an absolute time if one can be parsed, otherwise a percentage,
 * otherwise None with null.
 */
using DocumentFormat.OpenXml.Presentation;

namespace Cydevex.RealNarrators.PPTX.Reader;

public static class CommonTimeNodeExtensions
{
    /// <summary>
    /// Unlike GetIterateOption, this dereferences the node directly, so it needs a non-null node.
    /// </summary>
    public static bool IsIterate(this CommonTimeNode commonTimeNode) => commonTimeNode.Iterate is not null;

    public static (IterateOption, int?) GetIterateOption(this CommonTimeNode commonTimeNode)
    {
        // The absolute value arrives as a string; text that does not parse as an int gives null
        // and falls through to the percentage check.
        var timeAbsolute = SafeParseInt(commonTimeNode?.Iterate?.TimeAbsolute?.Val?.Value);
        if (timeAbsolute.HasValue)
        {
            return (IterateOption.Absolute, timeAbsolute.Value);
        }

        var timePercentage = commonTimeNode?.Iterate?.TimePercentage?.Val?.Value;
        if (timePercentage.HasValue)
        {
            return (IterateOption.Percentage, timePercentage.Value);
        }

        // Reached when there is no iterate element, or when neither value is present or usable.
        return (IterateOption.None, null);
    }

    private static int? SafeParseInt(string? x) =>
        int.TryParse(x, out var result) ? result : null;
}
