using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Declares only Solid, ForeColor and Transparency, while PowerPoint's FillFormat also has
    /// BackColor and Visible.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("9149347E-5A91-11CF-8700-00AA0060263B")]
    public interface FillFormat
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        void Solid();

        [DispId(101)]
        ColorFormat ForeColor { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(101)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(101)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; }

        [DispId(111)]
        float Transparency { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(111)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(111)] [param: In] set; }
    }
}
