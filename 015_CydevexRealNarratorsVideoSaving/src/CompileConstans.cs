/*
 * Holds one public static flag that is writable and starts as true.
 */
namespace Cydevex.RealNarrators.VideoSaving
{
    class CompileConstans
    {
        public static bool EnableVideoSave = true;
    }
}
