/*
 * One entry of the editor's animation list: a narration, a caption, the BGM or one of the slide's
 * own effects, with a short summary and its detail (the text read or shown, the file, the shape).
 */
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.Properties;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal class Rn3AnimationViewModel
    {
        public enum Type
        {
            Narration,
            Caption,
            Bgm,
            Effect
        }

        public Rn3AnimationViewModel(EffectInfo effectInfo)
            : this(string.Format(Resources.EditAnimationListView_Rn3AnimationSummaryEffect, effectInfo.Index),
                $"{effectInfo.Name} {effectInfo.ShapeInfo?.Name}", Type.Effect)
        {
        }

        public Rn3AnimationViewModel(string summary, string detail, Type type)
        {
            Summary = summary;
            Detail = string.IsNullOrEmpty(detail) ? Resources.EditAnimationListView_EditAnimationListViewResourceRn3AnimationDetailNull : detail;
            AnimationType = type;
        }

        public string Summary { get; }

        public string Detail { get; }

        public Type AnimationType { get; }
    }
}
