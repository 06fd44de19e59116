/*
 * Lists eleven sign groups: All, which is 0, then G0 through G9, numbered 1 to 10.
 */
using System.Runtime.CompilerServices;

using NAudio.Dsp;
using NAudio.Wave;
using NAudio.Wave.Compression;
using NAudio.Wave.SampleProviders;

namespace Cydevex.RealNarrators.Voices.Hitachi.Sign
{
    public enum SignGroupe
    {
        All,
        G0, G1, G2, G3, G4, G5, G6, G7, G8, G9,
    }
}
