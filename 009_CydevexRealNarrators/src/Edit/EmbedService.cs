/*
 * Embeds generated narration into a copy of a presentation and reports, per slide, what was
 * embedded. Edit copies the source file to a temp location and opens that copy. It also builds one
 * NarrationFactory bound to a temporary directory, which is deleted when Edit ends. Embed first
 * adds the file's BGM, then walks the file's slides in file order. Slides in the range get their
 * notes split, converted to embed info and embedded. Notes on other slides are only parsed, so
 * voice and caption settings carry on to later slides. The copy is saved only after Embed
 * completes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PptApp.Edit;
using NLog;
using Cydevex.RealNarrators;
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.PPTX;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.Voices;
using Unity;

namespace Cydevex.RealNarrators.Edit
{
    public class EmbedService
    {
        private readonly ILogger _logger;
        private readonly PptApplication PptApplication;
        private readonly IDirectoryService DirectoryService;
        private readonly EncodingService EncodingService;
        private readonly TextSplitter _textSplitter;
        private readonly EmbedInfoFactory _embedInfoFactory;
        private readonly VoiceService VoiceService;
        private readonly Playback.PlayingSettingsProvider PlayingSettingsProvider;

        [InjectionConstructor]
        public EmbedService(
            PptApplication pptApplication,
            IDirectoryService directoryService,
            EncodingService encodingService,
            TextSplitter textSplitter,
            EmbedInfoFactory embedInfoFactory,
            VoiceService voiceService,
            Playback.PlayingSettingsProvider playingSettingsProvider,
            ILogger logger)
        {
            _logger = logger;
            this.PptApplication = pptApplication;
            this.DirectoryService = directoryService;
            this.EncodingService = encodingService;
            _textSplitter = textSplitter;
            _embedInfoFactory = embedInfoFactory;
            this.VoiceService = voiceService;
            this.PlayingSettingsProvider = playingSettingsProvider;
        }

        /// <summary>
        /// Returns an EmbedResult whose path points at the saved copy. If Embed throws, for example
        /// on cancellation, Save is skipped, but both using blocks still dispose the presentation
        /// and the temp directory.
        /// </summary>
        public async Task<EmbedResult> Edit(
            RnSlideRange slideRange, CopiedCaptionSettings settings, CancellationToken token)
        {
            var taudit = DirectoryService.TempDirectory.CreateDirectoryForFile(slideRange.RnFile.FullPath.AsFileInfo(), true);
            var Dest = DirectoryService.TempDirectory.GetSameNameFile(slideRange.RnFile.FullPath.AsFileInfo())
                .EnsureNotExists(".embed.pptx");
            _logger.Trace($"Embed narration to {slideRange}. Destination={Dest.FullName}.");

            using (var autoDel = new AutoDeleteDirectory(taudit))
            {
                // The inner using closes first, so the presentation is disposed before the
                // directory holding its recorded wave files is deleted.
                using (var copy = Open(slideRange, Dest))
                {
                    // Created once per edit, so voice settings changed by one slide's note stay in
                    // effect for the slides that follow.
                    var narrationFactory = new NarrationFactory(
                        VoiceService,
                        PlayingSettingsProvider,
                        EncodingService,
                        slideRange.RnFile.Language,
                        autoDel);
                    var ret = await Embed(copy, slideRange, narrationFactory, settings, token)
                        .ConfigureAwait(false);

                    _logger.Trace("Save modifying file.");
                    // Save runs only after every slide is processed, so all embedded narrations
                    // reach the file in one write.
                    copy.Save();
                    return ret;
                }
            }
        }

        private PptPresentation Open(RnSlideRange slideRange, FileInfo Dest)
        {
            // All edits go to the file at Dest, and this method leaves the source file as it was.
            PptApplication.Copy(slideRange.RnFile.FullPath, Dest.FullName);
            return new PptPresentation(Dest.FullName, PptApplication);
        }

        /// <summary>
        /// The BGM step runs first because it sets StartId and EndId, and it may insert a slide
        /// before the range. Slides are visited in RnFile.RnSlides order, not SlideIds order, so
        /// EndId ends as the last in-range slide in file order.
        /// </summary>
        async Task<EmbedResult> Embed(PptPresentation copy,
            RnSlideRange slideRange,
            NarrationFactory narrationFactory,
            CopiedCaptionSettings settings,
            CancellationToken token)
        {
            var ret = new EmbedResult(copy.Path);

            var fileBgmEmbeder = new FileBgmEmbeder();
            fileBgmEmbeder.Embed(copy, slideRange, ret);

            foreach (var rnSlide in slideRange.RnFile.RnSlides)
            {
                if (slideRange.SlideIds.Contains(rnSlide.SlideId))
                {
                    var slideEditor = copy.GetSlideEditor(rnSlide.SlideId);
                    // A slide with a blank note still gets a result, with empty narration and
                    // bookmark lists and no chapter, so every in-range slide appears in
                    // SlideResults.
                    if (rnSlide.Note.IsNullOrWhiteSpace())
                    {
                        SlideEmbedResult slideEmbedResult = GetSlideEmbedResult(
                            slideEditor, new List<NarrationEmbedResult>(), new List<BookmarkEmbedResult>(), null);

                        ret.SlideResults.Add(slideEmbedResult);
                        ret.EndId = rnSlide.SlideId;
                    }
                    else
                    {
                        var splitted = await _textSplitter.Split(rnSlide.Note).ConfigureAwait(false);
                        // The existing animation blocks are read before embedding, so the factory
                        // can map note segments onto the slide's current effects.
                        var effectInfoBlocks = slideEditor.GetEffectInfoBlocks();
                        SlideEmbedInfo chain = await _embedInfoFactory.Create(rnSlide, splitted, effectInfoBlocks, token).ConfigureAwait(false);

                        // A new embeder is made for each slide, but the shared narrationFactory
                        // keeps voice settings across slides. Bookmarks are embedded after the
                        // slide's narration.
                        SplitSlideEmbeder slideEmbeder = new SplitSlideEmbeder(narrationFactory, settings, token);
                        var narrationCaptions = await slideEmbeder.EmbedSlide(chain, slideEditor);
                        var bookMarkResults = await slideEmbeder.EmbedSlideBookmarks(chain.Bookmarks, slideEditor);

                        var slideEmbedResult = GetSlideEmbedResult(
                            slideEditor, narrationCaptions, bookMarkResults, splitted.ChapterSplitItem);

                        ret.SlideResults.Add(slideEmbedResult);
                        ret.EndId = rnSlide.SlideId;
                    }
                }
                else
                {
                    // Slides outside the range are not edited. Their notes still update the shared
                    // voice settings and ShowCaption, so a range starting mid-file reads with the
                    // settings that earlier notes leave.
                    await ParseSlide(copy, rnSlide, narrationFactory, settings).ConfigureAwait(false);
                }
            }

            return ret;
        }

        /// <summary>
        /// The effect blocks are read again after embedding, so the result reflects the slide as
        /// edited. Each block becomes one AnimationBlockEmbedResult, in block order.
        /// </summary>
        private SlideEmbedResult GetSlideEmbedResult(SlideEditor slideEditor,
            IReadOnlyList<NarrationEmbedResult> narrationCaptions,
            IReadOnlyList<BookmarkEmbedResult> bookMarkResults,
            ChapterSplitItem chapterSplitItem)
        {
            var ret = new SlideEmbedResult(slideEditor.GetSlideId(), slideEditor.GetTransitionLength());
            EffectInfoBlockCollection infoBlockCollection = slideEditor.GetEffectInfoBlocks();
            _logger.Debug(infoBlockCollection);
            foreach (EffectInfoBlock effectInfoBlock in infoBlockCollection)
            {
                var embedResult = GetAnimationBlockEmbedResult(effectInfoBlock, narrationCaptions, bookMarkResults);
                ret.Add(embedResult);
            }

            // chapterSplitItem is null for blank-note slides and for notes with no chapter marker,
            // and then ChapterInfo stays unset.
            if (chapterSplitItem != null)
            {
                ret.ChapterInfo = new ChapterInfo(chapterSplitItem.Name);
            }

            return ret;
        }

        /// <summary>
        /// For each effect in the block, attaches the text of the first narration whose EffectInfo
        /// equals that effect. Effects with no such narration are still added, without text, so the
        /// result has one entry per effect.
        /// </summary>
        private AnimationBlockEmbedResult GetAnimationBlockEmbedResult(
            EffectInfoBlock embededBlock,
            IReadOnlyList<NarrationEmbedResult> narrationCaptions,
            IReadOnlyList<BookmarkEmbedResult> bookMarkResults)
        {
            AnimationBlockEmbedResult ret = new AnimationBlockEmbedResult();

            foreach (var animationBlock in embededBlock)
            {
                var matchNarration = narrationCaptions.FirstOrDefault(nc => nc.EffectInfo.Equals(animationBlock));
                if (matchNarration != null)
                {
                    var item = new AnimationEmbedResult(animationBlock, matchNarration.Text);
                    ret.Add(item);
                }
                else
                {
                    var item = new AnimationEmbedResult(animationBlock);
                    ret.Add(item);
                }
            }


            foreach (BookmarkEmbedResult bookmarkEmbedResult in GetMatchItem(embededBlock, bookMarkResults))
            {
                ret.Bookmarks.Add(bookmarkEmbedResult);
            }

            return ret;
        }

        /// <summary>
        /// Collects bookmarks whose ShapeId equals the shape of a media effect in the block. For
        /// example, a block with a media effect on shape 5, and bookmarks on shapes 5, 5 and 7,
        /// yields the two shape-5 bookmarks. Non-media effects contribute nothing.
        /// </summary>
        private IReadOnlyList<BookmarkEmbedResult> GetMatchItem(EffectInfoBlock embededBlock, IReadOnlyList<BookmarkEmbedResult> bookMarkResults)
        {
            var ret = new List<BookmarkEmbedResult>();
            foreach (var animationBlock in embededBlock)
            {
                if (animationBlock.IsMediaEffect)
                {
                    IEnumerable<BookmarkEmbedResult> matchResult = bookMarkResults.Where(x => x.BookmarkEmbedInfo.ShapeId == animationBlock.ShapeInfo.Id);
                    ret.AddRange(matchResult);
                }
            }

            _logger.Trace("Matched bookmark embed result.\r\n" + ret.ToLines());

            return ret;
        }

        /// <summary>
        /// Reads the note from the copied file by slide id, not from RnSlide.Note, and splits it
        /// without translation. It then feeds each main-sequence segment's reading infos to
        /// narrationFactory.Update.
        /// </summary>
        private async Task ParseSlide(PptPresentation copy,
            RnSlide rnSlide,
            NarrationFactory narrationFactory,
            CopiedCaptionSettings settings)
        {
            var note = copy.Path.GetSlideNote(rnSlide.SlideId);
            // A blank note changes no settings.
            if (string.IsNullOrWhiteSpace(note.Note)) return;
            var splitted = await _textSplitter.SplitNoTranslation(note.Note).ConfigureAwait(false);

            var infos = splitted.MainSequence.Select(x => x.ReadingInfos);
            foreach (var readingInfo in infos)
            {
                narrationFactory.Update(readingInfo);

                foreach (var info in readingInfo)
                {
                    // Each CaptionModeReadingInfo overwrites ShowCaption on the shared settings,
                    // so the last one in the file order wins for the slides that follow.
                    if (info is CaptionModeReadingInfo item)
                    {
                        settings.ShowCaption = item.ShowCaption;
                    }
                }
            }
        }
    }
}
