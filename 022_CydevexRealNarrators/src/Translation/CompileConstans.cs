/*
 * Declares a mutable static flag, false by default, named for enabling translation.
 */
namespace Cydevex.RealNarrators.Translation
{
    internal class CompileConstans
    {
        public static bool EnableTranslation = false;
    }
}
