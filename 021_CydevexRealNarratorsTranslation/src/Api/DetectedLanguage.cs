/*
 * Holds the language code and confidence score the translation service reports for auto-detected
 * input.
 */
namespace Cydevex.RealNarrators.Translation.Api
{
	public class DetectedLanguage
	{
		public string language
		{
			get;
			set;
		}

		public double score
		{
			get;
			set;
		}

		public override string ToString()
		{
			return $"{nameof(language)}: {language}, {nameof(score)}: {score}";
		}
	}
}
