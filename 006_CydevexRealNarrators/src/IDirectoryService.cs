/*
 * Exposes the executable, roaming, local and temp directories as DirectoryInfo objects.
 */
using System.IO;

namespace Cydevex.RealNarrators {
	public interface IDirectoryService {
		DirectoryInfo ExeDirectory { get; }
		DirectoryInfo RoamingDirectory { get; }
		DirectoryInfo LocalDirectory { get; }
		DirectoryInfo TempDirectory { get; }
	}
}
