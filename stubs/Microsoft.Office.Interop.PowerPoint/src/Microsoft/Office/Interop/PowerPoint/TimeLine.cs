/*
 * Declares the slide animation timeline COM interface. MainSequence holds the effects that run in
 * order as the slide plays, and InteractiveSequences holds the sequences that triggers start, so
 * code must look in both to see every effect on a slide.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("914934DC-5A91-11CF-8700-00AA0060263B")]
    [TypeIdentifier]
    [ComImport]
    public interface TimeLine
    {
        [DispId(2003)]
        Sequence MainSequence { [DispId(2003), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2004)]
        Sequences InteractiveSequences { [DispId(2004), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
