using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Only two of PowerPoint's EffectInformation properties are declared.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("914934E2-5A91-11CF-8700-00AA0060263B")]
    public interface EffectInformation
    {
        [DispId(2008)]
        PlaySettings PlaySettings { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2008)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(2010)]
        MsoAnimTextUnitEffect TextUnitEffect { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2010)] get; }
    }
}
