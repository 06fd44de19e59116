/*
 * Output formats; BgmMixer muxes MP4 through Mp4Box and WMV as ASF.
 */
namespace Cydevex.RealNarrators.VideoSaving
{
    public enum VideoSaveCodec
    {
        MP4,
        WMV,
    }
}
