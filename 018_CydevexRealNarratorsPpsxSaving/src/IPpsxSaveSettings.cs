/*
 * Read-only options that a save reads: the show type, the trigger rewrite and whether the show
 * loops.
 */
namespace Cydevex.RealNarrators.PpsxSaving
{
    public interface IPpsxSaveSettings
    {
        SlideShowType SlideShowType { get; }

        EffectTriggerOverride EffectTriggerOverride { get; }

        bool Loop { get; }
    }
}
