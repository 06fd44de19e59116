using Microsoft.Office.Core;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Declares a subset of PowerPoint's Effect members; others such as Delete, Behaviors and
    /// Paragraph are absent.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("914934DF-5A91-11CF-8700-00AA0060263B")]
    public interface Effect
    {
        [DispId(2003)]
        Shape Shape { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2003)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2003)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2004)]
        void MoveTo([In] int toPos);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2006)]
        void MoveAfter([In][MarshalAs(UnmanagedType.Interface)] Effect Effect);

        [DispId(2008)]
        int Index { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2008)] get; }

        [DispId(2009)]
        Timing Timing { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2009)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(2010)]
        MsoAnimEffect EffectType { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2010)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2010)] [param: In] set; }

        [DispId(2013)]
        int TextRangeLength { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2013)] get; }

        [DispId(2015)]
        string DisplayName { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2015)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(2016)]
        MsoTriState Exit { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2016)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2016)] [param: In] set; }

        [DispId(2018)]
        EffectInformation EffectInformation { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2018)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
