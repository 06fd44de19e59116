/*
 * Where to find ffmpeg: a path that FileSourceTypeHelper.Combine resolves against a source type.
 */
using Cydevex.RealNarrators.IO;

namespace Cydevex.RealNarrators.VideoTool.FFmpeg
{
    public interface IFFmpegSetting
    {
        string FFmpeg { get; }

        FileSourceType FFmpegSource { get; }
    }
}
