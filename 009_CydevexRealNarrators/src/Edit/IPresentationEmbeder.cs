/*
 * Asynchronous contract for embedding into a presentation copy across a slide range, recording
 * outcomes into the given result object.
 */
using System.Threading.Tasks;
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PptApp.Info;
using Cydevex.RealNarrators.Core;

namespace Cydevex.RealNarrators.Edit
{
    internal interface IPresentationEmbeder
    {
        Task Embed(PptPresentation copy, RnSlideRange slideRange, EmbedResult result);
    }
}
