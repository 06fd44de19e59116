/*
 * Records narration audio for a slide's text and inserts it, with optional captions, into the
 * slide's animation sequence through a SlideEditor. EmbedSlide walks the slide-start block, then
 * each effect block, then each slide-end block. Each block is split into reading groups that are
 * recorded, embedded and chained, so each insertion follows the effect inserted before it.
 * Bookmarks are handled separately: a failing bookmark is logged and skipped, while cancellation
 * still propagates. The cancellation token and copied caption settings given to the constructor
 * are shared by all calls.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.Voices;
using NLog;

namespace Cydevex.RealNarrators.Edit
{
    internal class SplitSlideEmbeder : ISlideEmbeder
    {
        private readonly NarrationFactory _narrationFactory;
        private readonly CopiedCaptionSettings _settings;
        private readonly CancellationToken _token;
        private readonly Logger _logger;

        public SplitSlideEmbeder(NarrationFactory narrationFactory, CopiedCaptionSettings settings, CancellationToken token)
        {
            _narrationFactory = narrationFactory;
            _settings = settings;
            _token = token;
            _logger = LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// Block order fixes the timing. The slide-start block is placed Parallel, effect blocks
        /// AfterPrevious and slide-end blocks WithPrevious. All results collect into one list in
        /// that order.
        /// </summary>
        public async Task<IReadOnlyList<NarrationEmbedResult>> EmbedSlide(SlideEmbedInfo chain, SlideEditor _slideEditor)
        {
            var ncs = new List<NarrationEmbedResult>();
            await this.EmbedBlock(chain.SlideStart, EffectMoveOption.Parallel, _slideEditor, ncs).ConfigureAwait(false);

            foreach (var effect in chain.Effects)
            {
                await this.EmbedBlock(effect, EffectMoveOption.AfterPrevious, _slideEditor, ncs).ConfigureAwait(false);
            }
            foreach (var end in chain.SlideEnd)
            {
                await this.EmbedBlock(end, EffectMoveOption.WithPrevious, _slideEditor, ncs).ConfigureAwait(false);
            }
            return ncs;
        }

        /// <summary>
        /// Returns results only for bookmarks whose narration was recorded. A null recording or a
        /// non-cancellation exception drops that bookmark, so the returned list can be shorter than
        /// the input.
        /// </summary>
        public async Task<IReadOnlyList<BookmarkEmbedResult>> EmbedSlideBookmarks(
            IReadOnlyList<BookmarkEmbedInfo> bookmarkEmbedInfos,
            SlideEditor slideEditor)
        {
            var ret = new List<BookmarkEmbedResult>();
            foreach (var bookmark in bookmarkEmbedInfos)
            {
                try
                {
                    var narration = await EmbedBookmark(slideEditor, bookmark);
                    if (narration == null)
                    {
                        _logger.Debug("EmbedBookmark returns null.");
                        continue;
                    }
                    ret.Add(narration);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown so the whole run stops, instead of being logged as
                    // one bookmark's failure like other exceptions.
                    throw;
                }
                catch (Exception e)
                {
                    _logger.Error(e, "EmbedBookmark returns error.");
                }
            }

            return ret;
        }

        /// <summary>
        /// Only the first successfully recorded group uses the block's own option; later groups are
        /// placed OnClick. The target advances to the effect returned by Embed, so the groups
        /// chain. Example: with three groups where the first records null, the second gets
        /// block.Option and the third gets OnClick after the second.
        /// </summary>
        async Task EmbedBlock(BlockEmbedInfo block, EffectMoveOption opt, SlideEditor slideEditor,
            List<NarrationEmbedResult> narrationCaptions)
        {
            var target = block.GetRealTarget();
            var first = true;
            foreach (var readingInfos in ReadingInfoGrouping.GroupReadingInfos(block.Narration))
            {
                var narration = await _narrationFactory.Record(readingInfos, _token).ConfigureAwait(false);
                var caption = CaptionFactory.CreateCaption(readingInfos, _settings);
                // A group that records null is skipped entirely: target, first and the Update call
                // are left untouched.
                if (narration != null)
                {
                    var option = EffectOption.OnClick;
                    if (first)
                    {
                        option = block.Option;
                    }
                    var (nc, newTarget) = this.Embed(narration, caption, target, option, opt, slideEditor);
                    if (nc != null)
                    {
                        narrationCaptions.Add(nc);
                    }
                    target = newTarget;

                    _narrationFactory.Update(readingInfos);
                    first = false;
                }
            }
        }

        /// <summary>
        /// Returns the result together with the effect the next insertion should follow. Without
        /// narration nothing is embedded and the old target is returned, even if a caption exists.
        /// </summary>
        private (NarrationEmbedResult narration, EffectInfo newTarget) Embed(Narration narration, Caption caption, EffectInfo target,
            EffectOption effectOption, EffectMoveOption effectMoveOption, SlideEditor _slideEditor)
        {
            if (narration == null && caption == null)
            {
                return (null, target);
            }

            if (narration == null)
            {
                return (null, target);
            }

            var narrationEffect = _slideEditor.EmbedNarration(narration, target, effectOption, effectMoveOption);
            // The result carries empty caption text when there is no caption, whether or not
            // captions are embedded.
            var r = new NarrationEmbedResult(narrationEffect, caption?.CaptionValue ?? "");
            // When caption embedding is skipped, the narration effect becomes the chain target.
            if (this._settings.SkipCaptionEmbeding)
            {
                return (r, narrationEffect);
            }

            if (caption == null)
            {
                return (r, narrationEffect);
            }

            // The caption starts WithPrevious alongside its narration effect and becomes the new
            // chain target.
            var captionEffect = _slideEditor.EmbedCaption(caption, narrationEffect, EffectOption.WithPrevious, effectMoveOption);
            return (r, captionEffect);
        }

        /// <summary>
        /// The caption is dropped when caption embedding is skipped. A null recording yields null,
        /// which EmbedSlideBookmarks logs and skips.
        /// </summary>
        async Task<BookmarkEmbedResult> EmbedBookmark(SlideEditor _slideEditor, BookmarkEmbedInfo bookmark)
        {
            var narration = await _narrationFactory.Record(bookmark.Narration, _token).ConfigureAwait(false);
            var caption = CaptionFactory.CreateCaption(bookmark.Narration, _settings);
            if (this._settings.SkipCaptionEmbeding)
            {
                caption = null;
            }

            if (narration == null)
            {
                return null;
            }

            return new BookmarkEmbedResult(_slideEditor.EmbedBookmark(bookmark.ShapeId, bookmark.Position, narration, caption), bookmark);
        }
    }
}
