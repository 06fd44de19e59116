/*
 * Default MediaFoundationTool location: a fixed relative path, and the default FileSourceType,
 * since Mp4BoxSource has no setter.
 */
using Cydevex.RealNarrators.IO;

namespace Cydevex.RealNarrators.VideoTool.Mp4Box
{
    internal class MediaFoundationToolSettings : IMediaFoundationToolSettings
    {
        public FileSourceType Mp4BoxSource { get; }

        public string MediaFoundationTool { get; } = @"MediaFoundation\MediaFoundationTool.exe";
    }
}
