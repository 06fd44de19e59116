/*
 * Holds the outcome of a whole embedding run: its request, the path, the optional BGM slide result
 * and the per-slide results. Extension helpers find a slide by id, list the slides that were not
 * skipped, and list their ids with the BGM slide id first when one was made.
 */
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.SlideEditing
{
    public class EmbedResult
    {
        public EmbedResult(
            EmbedRequest embedRequest,
            string path,
            FileBgmSlideEmbedResult fileBgmSlideEmbedResult,
            IList<SlideEmbedResult> slideResults)
        {
            EmbedRequest = embedRequest;
            Path = path;
            FileBgmSlideEmbedResult = fileBgmSlideEmbedResult;
            SlideResults = slideResults;
        }

        public EmbedRequest EmbedRequest { get; }

        public string Path { get; }
        public FileBgmSlideEmbedResult FileBgmSlideEmbedResult { get; }
        public IList<SlideEmbedResult> SlideResults { get; }
    }

    public static class EmbedResultExtension
    {
        /// <summary>
        /// Returns null when no slide result has the id; when ids repeat, the first one in list
        /// order is returned.
        /// </summary>
        public static SlideEmbedResult Find(this EmbedResult embedResult, uint slideid) =>
            embedResult.SlideResults.FirstOrDefault(x => x.SlideId == slideid);

        /// <summary>
        /// ナレーションを埋め込みを行ったスライドを取得する。
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static IEnumerable<SlideEmbedResult> GetEmbedSlides(this EmbedResult result)
            => result.SlideResults.Where(x => x.Skipped == false);

        /// <summary>
        /// ナレーションを埋め込みを行ったスライドの CId を取得する。
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static IEnumerable<uint> GetEmbedSlideIds(this EmbedResult result)
            => result.GetEmbedSlides().Select(x => x.SlideId);

        /// <summary>
        /// 生成したBGMスライドとナレーションを埋め込みを行ったスライドの CId を取得する。
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static IEnumerable<uint> GetBgmAndEmbedSlideIds(this EmbedResult result)
        {
            // The BGM slide id is yielded before the narrated slide ids. Since this is an
            // iterator, nothing runs, including the null check, until the sequence is enumerated.
            if (result.FileBgmSlideEmbedResult != null)
            {
                yield return result.FileBgmSlideEmbedResult.BgmSlideId;
            }

            foreach (var embedSlideId in result.GetEmbedSlideIds())
            {
                yield return embedSlideId;
            }
        }
    }
}
