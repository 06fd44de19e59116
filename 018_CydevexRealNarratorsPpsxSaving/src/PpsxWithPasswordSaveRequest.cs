/*
 * Same as the plain save request plus a password, all set once in the constructor. The service
 * rejects a password that is null, empty or whitespace before any work starts.
 */
using Cydevex.RealNarrators.Core;

namespace Cydevex.RealNarrators.PpsxSaving
{
    using System.IO;

    using JetBrains.Annotations;

    public class PpsxWithPasswordSaveRequest
    {
        public PpsxWithPasswordSaveRequest([NotNull] RnFile file, [NotNull] FileInfo destination, [NotNull] string password, [NotNull] IPpsxSaveSettings ppsxSaveSettings)
        {
            File = file;
            Destination = destination;
            Password = password;
            PpsxSaveSettings = ppsxSaveSettings;
        }

        public RnFile File { get; }

        public FileInfo Destination { get; }

        public string Password { get; }

        public IPpsxSaveSettings PpsxSaveSettings { get; }
    }
}
