/*
 * Declares the PowerPoint slide COM interface used to reach a slide's shapes, transition,
 * animation timeline and identity, and to export the slide as an image.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
    using Microsoft.Office.Core;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("9149346A-5A91-11CF-8700-00AA0060263B")]
    [TypeIdentifier]
    [ComImport]
    public interface _Slide
    {
        /// <summary>
        /// Parent comes back as an untyped IDispatch object, so callers must cast it to the
        /// interface they expect.
        /// </summary>
        [DispId(2002)]
        object Parent { [DispId(2002), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        [DispId(2003)]
        Shapes Shapes { [DispId(2003), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2005)]
        SlideShowTransition SlideShowTransition { [DispId(2005), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// SlideID stays the same when slides are moved, while SlideIndex is the 1-based position
        /// in Slides and SlideNumber is the number shown on the slide, which can be offset.
        /// </summary>
        [DispId(2009)]
        int SlideID { [DispId(2009), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2018)]
        int SlideIndex { [DispId(2018), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2019)]
        int SlideNumber { [DispId(2019), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2025), MethodImpl(MethodImplOptions.InternalCall)]
        void Export([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In, MarshalAs(UnmanagedType.BStr)] string FilterName, [In] int ScaleWidth = 0, [In] int ScaleHeight = 0);
        [DispId(2031)]
        TimeLine TimeLine { [DispId(2031), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
