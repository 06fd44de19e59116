/*
 * Declares the PowerPoint text range COM interface with its text and font. Text has DispId 0, the
 * default-member id, which matches [DefaultMember("Text")], so late-bound access to the range's
 * default value reaches its text as a BSTR string.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("9149348F-5A91-11CF-8700-00AA0060263B")]
    [TypeIdentifier]
    [DefaultMember("Text")]
    [ComImport]
    public interface TextRange : Collection
    {
        [DispId(0)]
        string Text { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(2022)]
        Font Font { [DispId(2022), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
