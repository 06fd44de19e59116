/*
 * Plays the caption of a slide show asynchronously through the given context; the returned Task
 * completes when the caption scenario ends.
 */
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.Presenting.RealTime
{
    public interface ISlideShowCaptionService
    {
        /// <summary>
        /// キャプションを非同期に再生し、キャプションのシナリオが終了すると完了状態の Taskを返す。
        /// </summary>
        /// <returns>完了状態のTask。</returns>
        Task ShowCaption(ISlideShowContext ctx);
    }
}
