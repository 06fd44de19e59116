/*
 * Caption output: HardSub embeds captions, SoftSub writes a caption file.
 */
namespace Cydevex.RealNarrators.VideoSaving
{
    public enum VideoCaptionMode
    {
        [EnumDisplayName("埋め込み")]
        HardSub,
        [EnumDisplayName("字幕ファイル")]
        SoftSub,
    }
}
