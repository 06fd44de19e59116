/*
 * Where MP4Box is (VS settings-designer style): beside the program, as FFmpeg\ffmpeg.exe and
 * MediaFoundation\MediaFoundationTool.exe are in 004's defaults.
 */
using System.Configuration;
using Cydevex.RealNarrators.IO;
using Cydevex.RealNarrators.VideoTool.Mp4Box;

namespace Cydevex.RealNarrators.Properties
{
    internal sealed class VideoToolSettings : ApplicationSettingsBase, IMp4BoxVideoJoinerSettings
    {
        public static VideoToolSettings Default { get; } = (VideoToolSettings)Synchronized(new VideoToolSettings());

        [UserScopedSetting, DefaultSettingValue(@"MP4Box\MP4Box.exe")]
        public string Mp4Box { get => (string)this[nameof(Mp4Box)]; set => this[nameof(Mp4Box)] = value; }

        [UserScopedSetting, DefaultSettingValue("AppDir")]
        public FileSourceType Mp4BoxSource { get => (FileSourceType)this[nameof(Mp4BoxSource)]; set => this[nameof(Mp4BoxSource)] = value; }
    }
}
