/*
 * Maps a file path to a video codec by its extension alone, compared without regard to case. Blank
 * paths and other extensions give null.
 */
using System;
using System.IO;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators.VideoSaving
{
    public static class VideoSaveCodecHelper
    {
        public static VideoSaveCodec? GetVideoSaveCodec(string path)
        {
            // Blank input returns null here, before any extension parsing happens.
            if (path.IsNullOrWhiteSpace())
            {
                return null;
            }

            // For example "clip.M4V" yields ".M4V", which the ignore-case test below maps to MP4.
            // A path without an extension matches neither branch and falls through to null.
            var ext = Path.GetExtension(path);

            if (ext.Equals(".mp4", StringComparison.InvariantCultureIgnoreCase)
             || ext.Equals(".m4v", StringComparison.InvariantCultureIgnoreCase))
            {
                return VideoSaveCodec.MP4;
            }

            if (ext.Equals(".wmv", StringComparison.InvariantCultureIgnoreCase)
             || ext.Equals(".asf", StringComparison.InvariantCultureIgnoreCase))
            {
                return VideoSaveCodec.WMV;
            }

            return null;
        }
    }
}
