/*
 * Declares the newer text frame interface with only HasText and a TextRange2 text range; its
 * DispIds are 113 and 114, not the 2003 and 2004 used by TextFrame.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
    using Microsoft.Office.Core;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("914934F9-5A91-11CF-8700-00AA0060263B")]
    [TypeIdentifier]
    [ComImport]
    public interface TextFrame2
    {
        [DispId(113)]
        MsoTriState HasText { [DispId(113), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(114)]
        TextRange2 TextRange { [DispId(114), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
