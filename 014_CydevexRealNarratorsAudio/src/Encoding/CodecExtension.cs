/*
 * Gives each Codec a display label and a file extension; both AAC codecs, Media Foundation and
 * FFmpeg, share the .m4a extension.
 */
using System;

namespace Cydevex.RealNarrators.Audio.Encoding
{
    public static class CodecExtension
    {
        public static string GetDisplayName(this Codec c)
        {
            return c switch
            {
                Codec.Wav => "WAVE ファイル",
                Codec.Mp3 => "MP3 ファイル",
                Codec.Wma => "Windows Media Audio ファイル",
                Codec.Aac => "AAC ファイル",
                Codec.AacFFmpeg => "AAC ファイル FFmpeg",
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        /// <summary>
        /// Unlike GetDisplayName, which throws for an unknown codec, this returns an empty string,
        /// so an unknown codec yields a path with no extension.
        /// </summary>
        public static string GetExtension(this Codec c)
        {
            return c switch
            {
                Codec.Wav => ".wav",
                Codec.Mp3 => ".mp3",
                Codec.Wma => ".wma",
                Codec.Aac => ".m4a",
                Codec.AacFFmpeg => ".m4a",
                _ => ""
            };
        }
    }
}
