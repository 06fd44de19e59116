/*
 * Contract for embedding background music into a presentation copy over a slide range, reporting
 * into a shared result.
 */
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.PptApp.Info;
using Cydevex.RealNarrators.Core;

namespace Cydevex.RealNarrators.Edit
{
    public interface IFileBgmEmbeder
    {
        void Embed(PptPresentation copy, RnSlideRange slideRange, EmbedResult result);
    }
}
