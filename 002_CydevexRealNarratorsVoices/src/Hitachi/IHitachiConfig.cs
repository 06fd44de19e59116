/*
 * Where the Hitachi engine DLLs and data live.
 */
using Cydevex.RealNarrators.IO;

namespace Cydevex.RealNarrators.Voices.Hitachi
{
    public interface IHitachiConfig
    {
        FileSourceType HitachiFileSource { get; }
        string HitachiDirectory { get; }
        string V3DllPath { get; }
        string V3DataPath { get; }
        string V4DllPath { get; }
        string V4DataPath { get; }
    }
}
