using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Only slide-show event delegates appear here, while PowerPoint's interop also defines other
    /// EApplication handlers, such as for a presentation opening or closing.
    /// </summary>
    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_SlideShowBeginEventHandler")]
    public delegate void EApplication_SlideShowBeginEventHandler([In][MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);

    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_SlideShowEndEventHandler")]
    public delegate void EApplication_SlideShowEndEventHandler([In][MarshalAs(UnmanagedType.Interface)] Presentation Pres);

    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_SlideShowNextBuildEventHandler")]
    public delegate void EApplication_SlideShowNextBuildEventHandler([In][MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);

    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_SlideShowNextClickEventHandler")]
    public delegate void EApplication_SlideShowNextClickEventHandler([In][MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn, [In][MarshalAs(UnmanagedType.Interface)] Effect nEffect);

    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_SlideShowNextSlideEventHandler")]
    public delegate void EApplication_SlideShowNextSlideEventHandler([In][MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);

    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_SlideShowOnNextEventHandler")]
    public delegate void EApplication_SlideShowOnNextEventHandler([In][MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);

    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_SlideShowOnPreviousEventHandler")]
    public delegate void EApplication_SlideShowOnPreviousEventHandler([In][MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);
}
