using Microsoft.Office.Core;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Declares only part of PowerPoint's Font; properties such as Underline, Shadow and Subscript
    /// are absent here.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("91493495-5A91-11CF-8700-00AA0060263B")]
    public interface Font
    {
        [DispId(2003)]
        ColorFormat Color { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2003)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(2004)]
        MsoTriState Bold { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2004)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2004)] [param: In] set; }

        [DispId(2005)]
        MsoTriState Italic { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2005)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2005)] [param: In] set; }

        [DispId(2014)]
        float Size { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2014)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2014)] [param: In] set; }

        [DispId(2015)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2015)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2015)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(2016)]
        string NameFarEast { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2016)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2016)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(2017)]
        string NameAscii { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2017)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2017)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
    }
}
