/*
 * Bundles the source narrated file, the output path and the show settings for one save without a
 * password. The constructor stores the values as given, and they cannot be changed afterwards.
 */
using Cydevex.RealNarrators.Core;

namespace Cydevex.RealNarrators.PpsxSaving
{
    using System.IO;

    using JetBrains.Annotations;

    public class PpsxSaveRequest
    {
        public PpsxSaveRequest([NotNull] RnFile file, [NotNull] FileInfo destination, [NotNull] IPpsxSaveSettings ppsxSaveSettings)
        {
            File = file;
            Destination = destination;
            PpsxSaveSettings = ppsxSaveSettings;
        }

        public RnFile File { get; }

        public FileInfo Destination { get; }

        public IPpsxSaveSettings PpsxSaveSettings { get; }
    }
}
