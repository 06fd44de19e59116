/*
 * Location of MediaFoundationTool: a relative path plus the source type it is combined with.
 */
using Cydevex.RealNarrators.IO;

namespace Cydevex.RealNarrators.VideoTool.Mp4Box
{
    public interface IMediaFoundationToolSettings
    {
        string MediaFoundationTool { get; }

        FileSourceType Mp4BoxSource { get; }
    }
}
