/*
 * Shapes the languages response for deserialization: translation maps each language key to an
 * entry with its name, native name and text direction (dir).
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;


namespace Cydevex.RealNarrators.Translation.Api
{
	internal class LanguagesTranslationEntry
	{
		public string name { get; set; }
		public string nativeName { get; set; }
		public string dir { get; set; }
		public override string ToString()
		{
			return $"dir: {this.dir}, name: {this.name}, nativeName: {this.nativeName}";
		}
	}
	internal class LanguagesTranslationResult
	{
		public Dictionary<string, LanguagesTranslationEntry> translation { get; set; }
	}
}
