/*
 * Wraps each value in a NamedValue built with the given name factory, returning the results as a
 * read-only list.
 */
namespace Cydevex.RealNarrators {
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public static class NamedValueHelper {
		public static IReadOnlyList<NamedValue<T>> GetBindingList<T>(IEnumerable<T> values, Func<T, string> nameFactory) {
			return values.Select(x => new NamedValue<T>(x, nameFactory)).ToList().AsReadOnly();
		}
	}
}
