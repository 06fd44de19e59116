using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Declares only PlaySettings of PowerPoint's AnimationSettings members.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("9149348B-5A91-11CF-8700-00AA0060263B")]
    public interface AnimationSettings
    {
        [DispId(2010)]
        PlaySettings PlaySettings { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2010)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
