/*
 * Pairs a narration with its target effect and, when one exists, the narration's own effect;
 * Success depends solely on that effect being non-null.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    public class NarrationEmbedResult
    {
        /// <summary>
        /// Failure form: NarrationEffect stays null, so Success is false.
        /// </summary>
        public NarrationEmbedResult(Narration narration, EffectInfo target)
        {
            NarrationEffect = null;
            Narration = narration;
            Target = target;
        }

        /// <summary>
        /// Success form, unless narrationEffect itself is null.
        /// </summary>
        public NarrationEmbedResult(EffectInfo narrationEffect, Narration narration,EffectInfo target)
        {
            NarrationEffect = narrationEffect;
            Narration = narration;
            Target = target;
        }

        public EffectInfo Target { get; }
        public EffectInfo NarrationEffect { get; }
        public Narration Narration { get; }
        public bool Success => NarrationEffect != null;
    }
}
