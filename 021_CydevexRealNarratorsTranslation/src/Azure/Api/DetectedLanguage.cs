// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable UnusedMember.Global
// ReSharper disable ClassNeverInstantiated.Global
// ReSharper disable UnusedAutoAnyPropertyDefault
namespace Cydevex.RealNarrators.Translation.Azure.Api
{
    public class DetectedLanguage
    {
        public string language { get; set; }

        public double score { get; set; }

        public override string ToString()
        {
            return $"{nameof(language)}: {language}, {nameof(score)}: {score}";
        }
    }
}
