/*
 * Holds two fixed TranslationLanguage instances, Japanese and English. Each is built once and
 * shared by every caller through static read-only properties.
 */
namespace Cydevex.RealNarrators.Translation
{
	public static class DummyTranslationLanguage
	{
		public static TranslationLanguage Dummy { get; } = new TranslationLanguage() { Code = "ja", Name = "Japanese", NativeName = "日本語" };

		public static TranslationLanguage DummyEn { get; } = new TranslationLanguage() { Code = "en", Name = "English", NativeName = "English" };
	}
}
