/*
 * Extension methods that check whether a path's extension matches any extension listed by one
 * FileType, or by any FileType in a sequence, ignoring case.
 */
using System.IO;
using System.Linq;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators {
	public static class FileTypeExtension {
		public static bool IsSupported(this FileType self, string path) {
			if (path.IsNullOrWhiteSpace()) return false;
			var ext = Path.GetExtension(path);
			if (ext.IsNullOrWhiteSpace()) return false;
			// EndsWith rather than equality, so a listed entry without its dot, such as "txt",
			// still matches ".txt".
			return self.Extensions.Any(e => ext.EndsWith(e, System.StringComparison.InvariantCultureIgnoreCase));
		}

		public static bool IsSupported(this System.Collections.Generic.IEnumerable<FileType> types, string path) {
			if (path.IsNullOrWhiteSpace()) return false;
			var ext = Path.GetExtension(path);
			if (ext.IsNullOrWhiteSpace()) return false;
			return types.SelectMany(x => x.Extensions).Any(e => ext.EndsWith(e, System.StringComparison.InvariantCultureIgnoreCase));
		}
	}
}
