using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Names Item as default member, yet declares no Item, which PowerPoint's CustomLayouts has.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("914934F2-5A91-11CF-8700-00AA0060263B")]
    [DefaultMember("Item")]
    public interface CustomLayouts : Collection
    {
        [DispId(11)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(11)] get; }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2003)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CustomLayout Add([In] int Index);
    }
}
