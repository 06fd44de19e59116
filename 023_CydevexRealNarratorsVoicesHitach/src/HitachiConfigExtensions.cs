/*
 * Builds full paths to the V3 and V4 DLL and data locations. Each public extension joins the
 * Hitachi base path with the matching relative config setting.
 */
using System.IO;

using Cydevex.RealNarrators.IO;

namespace Cydevex.RealNarrators.Voices.Hitachi
{
    static class HitachiConfigExtensions
    {
        /// <summary>
        /// Base path from combining the file source and directory settings. It is recomputed on
        /// every call, so config changes show up on the next call.
        /// </summary>
        static string GetHitachiPath(this IHitachiConfig self)
            => FileSourceTypeHelper.Combine(self.HitachiFileSource, self.HitachiDirectory);

        public static string GetV3DllPath(this IHitachiConfig self)
            => Path.Combine(self.GetHitachiPath(), self.V3DllPath);

        public static string GetV3DataPath(this IHitachiConfig self)
            => Path.Combine(self.GetHitachiPath(), self.V3DataPath);

        public static string GetV4DllPath(this IHitachiConfig self)
            => Path.Combine(self.GetHitachiPath(), self.V4DllPath);

        public static string GetV4DataPath(this IHitachiConfig self)
            => Path.Combine(self.GetHitachiPath(), self.V4DataPath);
    }
}
