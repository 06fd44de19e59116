/*
 * Holds a narration sound file path and flags it for resampling.
 */
using System;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    public class Narration : IEffectSource
    {
        public Narration(string narratorSoundFile)
        {
            NarratorSoundFile = narratorSoundFile;
            // True only for an .mp3 extension, in any letter case.
            Resample = narratorSoundFile.EndsWith(".mp3", StringComparison.InvariantCultureIgnoreCase);
        }

        public string NarratorSoundFile { get; }
        public bool Resample { get; }
    }
}
