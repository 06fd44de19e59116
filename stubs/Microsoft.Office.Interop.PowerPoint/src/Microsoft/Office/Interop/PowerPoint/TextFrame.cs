/*
 * Declares the PowerPoint text frame COM interface with only the members this program reads or
 * sets: orientation, anchoring, auto-size, word wrap and the frame's text range. The GUID with
 * [TypeIdentifier] lets the runtime treat this interface as the same type as any other declaration
 * with that GUID, and each member reaches the COM object through its DispId.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("91493484-5A91-11CF-8700-00AA0060263B")]
    [TypeIdentifier]
    [ComImport]
    public interface TextFrame
    {
        [DispId(104)]
        MsoTextOrientation Orientation { [DispId(104), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(104), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        /// <summary>
        /// HasText is an MsoTriState, not a bool: msoTrue is -1, so compare with
        /// MsoTriState.msoTrue, because a plain nonzero check also passes msoTriStateMixed.
        /// </summary>
        [DispId(2003)]
        MsoTriState HasText { [DispId(2003), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2004)]
        TextRange TextRange { [DispId(2004), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2006)]
        MsoHorizontalAnchor HorizontalAnchor { [DispId(2006), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2006), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(2007)]
        MsoVerticalAnchor VerticalAnchor { [DispId(2007), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2007), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(2008)]
        PpAutoSize AutoSize { [DispId(2008), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2008), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(2009)]
        MsoTriState WordWrap { [DispId(2009), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2009), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
    }
}
