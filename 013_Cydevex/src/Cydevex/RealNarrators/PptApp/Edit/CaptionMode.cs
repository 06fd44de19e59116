/*
 * Four caption placements with fixed values 0 to 3, each labelled by a display-name attribute.
 */
namespace Cydevex.RealNarrators.PptApp.Edit
{
    public enum CaptionMode
    {
        [EnumDisplayName("下水平")]
        BottomHorizontal = 0x0,
        [EnumDisplayName("上水平")]
        TopHorizontal = 0x1,
        [EnumDisplayName("左垂直")]
        LeftVertical = 0x2,
        [EnumDisplayName("右垂直")]
        RightVertical = 0x3,
    }
}
