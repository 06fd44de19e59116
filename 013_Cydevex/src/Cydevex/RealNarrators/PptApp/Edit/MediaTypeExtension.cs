/*
 * Gives each MediaType a Japanese display name for the user interface.
 */
using System;


namespace Cydevex.RealNarrators.PptApp.Edit
{
    public static class MediaTypeExtension
    {
        public static string GetDisplayName(this MediaType mediaType)
        {

            // Returns unsupported, audio and video labels; any other value throws, so a new
            // MediaType member needs a case here.
            switch (mediaType)
            {
                case MediaType.NotSupported:
                    return "サポート外";
                case MediaType.Sound:
                    return "音声";
                case MediaType.Movie:
                    return "動画";
                default:
                    throw new ArgumentOutOfRangeException(nameof(mediaType), mediaType, null);
            }
        }
    }
}
