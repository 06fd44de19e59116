/*
 * Finds a picture's embedded image relationship id, then resolves that id on the slide part to a
 * readable image stream.
 */
using System;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using NLog;

namespace Cydevex.RealNarrators.PPTX.Reader;

internal static class ImageGetter
{
    private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Returns the relationship id from the picture's blip fill, or null when any link in that
    /// chain is missing. The id is logged at trace level.
    /// </summary>
    public static string GetImageRefId(this Picture picture)
    {
        var id =  picture?.BlipFill?.Blip?.Embed;
        _logger.Trace("rId = {0}", id);
        return id;
    }

    /// <summary>
    /// Every failure path returns Stream.Null instead of throwing, so callers get an empty stream
    /// and cannot tell the causes apart. Streams that are returned belong to the caller.
    /// </summary>
    public static Stream GetImage(this SlidePart? sp, string rId)
    {
        if (sp is null)
        {
            return Stream.Null;
        }

        if (rId == null)
        {
            return Stream.Null;
        }

        try
        {
            var part = sp.GetPartById(rId);
            // The id may point to a part that is not an image, such as media; that case also
            // yields an empty stream.
            if (part is ImagePart ip)
            {
                return ip.GetStream();
            }
            _logger.Trace("Part is not Image Part.");
            return Stream.Null;
        }
        catch (Exception ex)
        {
            // For example, an id with no matching relationship makes GetPartById throw; the
            // exception is logged and swallowed here.
            _logger.Error(ex);
            return Stream.Null;
        }
    }
}
