/*
 * Maps PowerPoint's PpMediaType onto the application's own MediaType, keeping only sound and
 * movie.
 */
using Microsoft.Office.Interop.PowerPoint;


namespace Cydevex.RealNarrators.PptApp.Edit
{
    static class MediaTypeHelper
    {
        public static MediaType From(PpMediaType mediaType)
        {
            // Mixed, other and any unlisted value all become NotSupported, so this mapping never
            // throws, unlike GetDisplayName.
            switch (mediaType)
            {
                case PpMediaType.ppMediaTypeMixed:
                    return MediaType.NotSupported;
                case PpMediaType.ppMediaTypeOther:
                    return MediaType.NotSupported;
                case PpMediaType.ppMediaTypeSound:
                    return MediaType.Sound;
                case PpMediaType.ppMediaTypeMovie:
                    return MediaType.Movie;
                default:
                    return MediaType.NotSupported;
            }
        }
    }
}
