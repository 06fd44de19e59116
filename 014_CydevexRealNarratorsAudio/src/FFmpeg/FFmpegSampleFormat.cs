/*
 * Names two sample formats in lower case, so ToString gives exactly u8 or s16.
 */
namespace Cydevex.RealNarrators.Audio.FFmpeg
{
    public enum FFmpegSampleFormat
    {
        u8,

        s16
    }
}
