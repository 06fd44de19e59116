/*
 * Location of the MP4Box executable: a path and the source type it is resolved against.
 */
using Cydevex.RealNarrators.IO;

namespace Cydevex.RealNarrators.VideoTool.Mp4Box
{
    public interface IMp4BoxVideoJoinerSettings
    {
        string Mp4Box { get; }

        FileSourceType Mp4BoxSource { get; }
    }
}
