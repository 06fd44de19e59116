/*
 * The video save. The narration is embedded into a copy of the presentation (009 EmbedService) and
 * PowerPoint exports the copy as MP4 or WMV with its timings (013 Mp4Creator/WmvCreator), for the
 * whole range, slide by slide and joined, or one video per slide. Then, from the slide timings
 * (VideoTiming), the subtitle file (SRT, or WebVTT for HTML5) is written beside the destination, the
 * BGM cut to the movie's length (MixToMovie), the narration track built from the real narration
 * when it is split from the slides, both mixed into the movie's audio track (MergeAudio), chapters
 * added (MP4 only) and the result copied to the destination.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.Audio.Merging;
using Cydevex.RealNarrators.Audio.Utility;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PptApp.Export;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.VideoSaving.AudioChannel.BGM;
using Cydevex.RealNarrators.VideoSaving.AudioChannel.Muxing;
using Cydevex.RealNarrators.VideoSaving.Chapter.Mux;
using Cydevex.RealNarrators.VideoSaving.Html5;
using Cydevex.RealNarrators.VideoSaving.Subtitle;
using Cydevex.RealNarrators.VideoSaving.Timing;
using Cydevex.RealNarrators.VideoTool.Chapter;
using Cydevex.RealNarrators.VideoTool.FFmpeg;
using Cydevex.RealNarrators.VideoTool.Mp4Box;

namespace Cydevex.RealNarrators.VideoSaving
{
    /// <summary>
    /// Implements both the video and the HTML5 save interfaces; each public entry builds a
    /// VideoSaveSettings from the given settings and runs the work through Run, so failures come
    /// back inside the result object rather than as a thrown exception.
    /// </summary>
    public class VideoSavingService : IVideoSavingService, IHtml5SaveService
    {
        private readonly PptApplication _pptApplication;
        private readonly EmbedService _embedService;
        /// <summary>
        /// Used only when Finish hands it to MergeAudio for mixing the audio tracks.
        /// </summary>
        private readonly IEncodingSetting _encodingSetting;
        private readonly ILogger _logger;

        public VideoSavingService(PptApplication pptApplication, EmbedService embedService, IEncodingSetting encodingSetting, ILogger logger)
        {
            _pptApplication = pptApplication;
            _embedService = embedService;
            _encodingSetting = encodingSetting;
            _logger = logger;
        }

        /// <summary>
        /// Takes every slide through RnSlideRange.All, so this gives the same result as
        /// SaveVideoRange with a full range, including the subtitle method chosen there.
        /// </summary>
        public async Task<VideoSaveResult> SaveVideoPerFile(RnFile file, FileInfo dest, IVideoSaveSettings videoSaveSettings, ICaptionSettings captionSettings, IProgress<ProgressData> progress, CancellationToken token)
        {
            return await SaveVideoRange(RnSlideRange.All(file), dest, videoSaveSettings, captionSettings, progress, token).ConfigureAwait(false);
        }

        public async Task<VideoSaveResult> SaveVideoRange(RnSlideRange file, FileInfo dest, IVideoSaveSettings videoSaveSettings, ICaptionSettings captionSettings, IProgress<ProgressData> progress, CancellationToken token)
        {
            // The interface settings are wrapped in a VideoSaveSettings, the type SaveVideo takes.
            // The subtitle writer is chosen once from the caption settings and these settings,
            // before the save starts.
            var settings = new VideoSaveSettings(videoSaveSettings);
            var error = await Run(() => SaveVideo(file, dest, settings, captionSettings, CreateSubtitle.GetCreateSubtitleMethod(captionSettings, settings), progress, token)).ConfigureAwait(false);
            // A null from Run means success. Any exception, cancellation included, is passed to
            // VideoSaveResult's exception constructor.
            return error == null ? new VideoSaveResult() : new VideoSaveResult(error);
        }

        /// <summary>
        /// Here the destination is a folder. Each embedded slide becomes its own movie file, named
        /// from the presentation and its slide number.
        /// </summary>
        public async Task<VideoSaveResult> SaveVideoPerSlide(RnFile file, DirectoryInfo dest, IVideoSaveSettings videoSaveSettings, ICaptionSettings captionSettings, IProgress<ProgressData> progress, CancellationToken token)
        {
            var settings = new VideoSaveSettings(videoSaveSettings);
            var error = await Run(() => SaveVideoPerSlide(file, dest, settings, captionSettings, progress, token)).ConfigureAwait(false);
            return error == null ? new VideoSaveResult() : new VideoSaveResult(error);
        }

        public async Task<Html5SaveResult> SaveHtml5(RnFile file, DirectoryInfo dest, IVideoSaveSettings videoSaveSettings, ICaptionSettings captionSettings, Html5SaveConfig html5SaveConfig, IProgress<ProgressData> progress, CancellationToken token)
        {
            // HTML5 video is MP4; the subtitle beside it is WebVTT.
            var settings = new VideoSaveSettings(videoSaveSettings) { Codec = VideoSaveCodec.MP4 };
            // The movie takes the presentation's name without its extension. For example,
            // talk.pptx saved to folder out gives out\talk.mp4.
            var movie = new FileInfo(Path.Combine(dest.FullName, Path.GetFileNameWithoutExtension(file.Name) + ".mp4"));
            var error = await Run(() => SaveVideo(RnSlideRange.All(file), movie, settings, captionSettings, CreateSubtitle.GetCreateHtml5SubtitleMethod(captionSettings, settings), progress, token)).ConfigureAwait(false);
            return error == null ? new Html5SaveResult() : new Html5SaveResult(error);
        }

        /// <summary>
        /// Null on success, else the caught exception, which is not rethrown. Cancellation is
        /// logged at Debug level, any other failure at Error, so callers must inspect the returned
        /// value.
        /// </summary>
        private async Task<Exception> Run(Func<Task> save)
        {
            try
            {
                await save().ConfigureAwait(false);
                return null;
            }
            catch (OperationCanceledException e)
            {
                _logger.Debug(e);
                return e;
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return e;
            }
        }

        /// <summary>
        /// Steps in order: embed the narration into a copy, configure and save the copy, export the
        /// movie (in one piece or per slide and joined), then Finish. The using blocks dispose the
        /// temp directory and the copy even when a step throws.
        /// </summary>
        private async Task SaveVideo(RnSlideRange range, FileInfo dest, VideoSaveSettings settings, ICaptionSettings captionSettings, CreateSubtitle.Func createSubtitle, IProgress<ProgressData> progress, CancellationToken token)
        {
            // Checked before any folder is created, so an already cancelled save leaves nothing
            // behind.
            token.ThrowIfCancellationRequested();
            // The work folder is created for the destination path and passed to every later step
            // as its working folder.
            using (var temp = new AutoDeleteDirectory(DirectoryService.TempDirectory.CreateDirectoryFor(dest.FullName, true)))
            {
                var work = temp.DirectoryInfo;
                var embed = await Embed(range, captionSettings, settings, work, progress, token).ConfigureAwait(false);
                // The presentation is opened inside the AutoDeleteFile scope; using disposes in
                // reverse order, so the presentation is disposed before the file wrapper.
                using (new AutoDeleteFile(embed.Path.AsFileInfo()))
                using (var ppt = new PptPresentation(embed.Path, _pptApplication))
                {
                    // Config must run before any export, because it sets the timings and
                    // visibility the export follows and saves the copy.
                    Config(ppt, range.RnFile, embed, settings);
                    FileInfo movie;
                    IList<SlideTiming> timings;
                    if (settings.SavePerSlideAndConcat)
                    {
                        // One video per slide, joined; each slide's timing starts where the previous ends.
                        var movies = new List<string>();
                        timings = new List<SlideTiming>();
                        var start = TimeSpan.Zero;
                        foreach (var slideId in embed.GetEmbedSlideIds())
                        {
                            // Only this slide is left enabled, so CreateMovie exports a movie of
                            // that slide alone.
                            ppt.GetPresentationEditor().MakeEnableOnly(slideId);
                            movies.Add((await CreateMovie(ppt, range.RnFile, work, settings, progress, token).ConfigureAwait(false)).FullName);
                            // Each timing is moved to where the joined movie reaches its slide.
                            // Example: slides of 8 s and 12 s get starts of 0 s and 8 s, and start
                            // ends at 20 s.
                            var timing = VideoTiming.GetSlideTiming(embed.Find(slideId), settings).RewriteStart(start);
                            start += timing.Length;
                            timings.Add(timing);
                        }
                        // The paths are in slide order, so the pieces are joined in the same order
                        // as the timings.
                        movie = await Join(movies, work, settings, progress).ConfigureAwait(false);
                    }
                    else
                    {
                        movie = await CreateMovie(ppt, range.RnFile, work, settings, progress, token).ConfigureAwait(false);
                        // With a single export, VideoTiming takes every slide's timing straight
                        // from the embed result.
                        timings = VideoTiming.GetTimings(embed, settings).ToList();
                    }
                    // The presentation is closed only after Finish has written the subtitle and
                    // copied the movie.
                    await Finish(movie, timings, range.RnFile, dest, work, settings, createSubtitle, progress, token).ConfigureAwait(false);
                    ppt.Close();
                }
            }
        }

        /// <summary>
        /// The whole file is embedded and configured once, then each slide is exported and finished
        /// in turn. If a later slide fails, the files already copied for earlier slides stay in the
        /// folder.
        /// </summary>
        private async Task SaveVideoPerSlide(RnFile file, DirectoryInfo dest, VideoSaveSettings settings, ICaptionSettings captionSettings, IProgress<ProgressData> progress, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            // Any codec other than MP4 gets .wmv, matching CreateMovie, which exports WMV for
            // every non-MP4 codec.
            var extension = settings.Codec == VideoSaveCodec.MP4 ? ".mp4" : ".wmv";
            // The work folder is made for the presentation path, because dest is a folder here.
            using (var temp = new AutoDeleteDirectory(DirectoryService.TempDirectory.CreateDirectoryFor(file.FullPath, true)))
            {
                var work = temp.DirectoryInfo;
                var embed = await Embed(RnSlideRange.All(file), captionSettings, settings, work, progress, token).ConfigureAwait(false);
                using (new AutoDeleteFile(embed.Path.AsFileInfo()))
                using (var ppt = new PptPresentation(embed.Path, _pptApplication))
                {
                    Config(ppt, file, embed, settings);
                    // Slides follow presentation order from file.RnSlides, filtered to the ids the
                    // embed result reports. GetEmbedSlideIds is evaluated again for each slide
                    // tested.
                    foreach (var slide in file.RnSlides.Where(x => embed.GetEmbedSlideIds().Contains(x.SlideId)))
                    {
                        ppt.GetPresentationEditor().MakeEnableOnly(slide.SlideId);
                        var movie = await CreateMovie(ppt, file, work, settings, progress, token).ConfigureAwait(false);
                        // Timings cover this slide only, so each file's subtitles and chapters
                        // start with its own slide.
                        var timings = VideoTiming.GetTimings(embed, slide.SlideId, settings).ToList();
                        // Example: slide 7 of talk.pptx saved as MP4 gives talk_007.mp4. Slide
                        // numbers above 999 simply print with more digits.
                        var slideDest = new FileInfo(Path.Combine(dest.FullName, $"{Path.GetFileNameWithoutExtension(file.Name)}_{slide.SlideNumber:000}{extension}"));
                        // The subtitle method is chosen again for each slide file. It is always
                        // the non-HTML5 one.
                        await Finish(movie, timings, file, slideDest, work, settings, CreateSubtitle.GetCreateSubtitleMethod(captionSettings, settings), progress, token).ConfigureAwait(false);
                    }
                    ppt.Close();
                }
            }
        }

        /// <summary>
        /// Builds the EmbedRequest from the settings and lets EmbedService make the embedded copy
        /// in work. Cancellation is checked again once Edit returns.
        /// </summary>
        private async Task<EmbedResult> Embed(RnSlideRange range, ICaptionSettings captionSettings, IVideoSaveSettings settings, DirectoryInfo work, IProgress<ProgressData> progress, CancellationToken token)
        {
            progress.Report(0d, "ナレーション埋め込み");
            // MixToMovie keeps the BGM out of the slides, so Finish mixes it into the movie
            // instead. Otherwise the BGM is embedded: on the first slide when no BGM slide is
            // wanted, else on a slide of its own.
            var bgmMode = settings.BgmMode == VideoBgmMode.MixToMovie ? BgmEmbedMode.MovieComposition
                : settings.DoNotCreateBgmSlide ? BgmEmbedMode.EmbedToFirstSlide
                : BgmEmbedMode.EmbedToBgmSlide;
            // A split narration track leaves silent narration of the same length in the slides.
            var fake = settings.EnableNarrationTrackSplitting
                ? new FakeNarrationOption(true, work.CreateSubdirectory("narration"))
                : default;
            // SoftSub sets the caption flag. The AAC anti-noise filter setting goes both into the
            // BGM option and into the request itself.
            var request = new EmbedRequest(
                range,
                captionSettings,
                work,
                settings.CaptionMode == VideoCaptionMode.SoftSub,
                fake,
                new BgmEmbedOption(bgmMode, true, settings.EnableAacAntiNoiseFilter),
                settings.EnableAacAntiNoiseFilter,
                settings.AacAntiNoiseFilterFactor);
            var embed = await _embedService.Edit(request, token).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();
            return embed;
        }

        private static void Config(PptPresentation ppt, RnFile file, EmbedResult embed, IVideoSaveSettings settings)
        {
            // PowerPoint's video export follows the slide timings: every effect after the previous one,
            // every slide advancing by time; slides outside the range are hidden.
            var editor = ppt.GetPresentationEditor();
            // The file's Duration in seconds, for example 5, becomes the advance time of the
            // embedded slides.
            editor.SetSlidesTransitionTimingAdvanceMode(embed.GetEmbedSlideIds(), (float)file.Duration.TotalSeconds);
            editor.SetSlidesAllEffectsAfterPreviouseMode(embed.GetEmbedSlideIds());
            editor.SetTimingAdvanceMode();
            // Only when embedding produced a BGM slide is it marked as one. It is then enabled
            // together with the embedded slides.
            if (embed.FileBgmSlideEmbedResult != null)
            {
                ppt.GetSlideEditor(embed.FileBgmSlideEmbedResult.BgmSlideId).SetBgmSlide();
            }
            editor.MakeEnable(embed.GetBgmAndEmbedSlideIds());
            if (settings.ResampleAllSoundByPowerPoint)
            {
                editor.ResampleAllMedia();
            }
            // The saved copy is what the exports read, including each per-slide export after
            // MakeEnableOnly.
            ppt.Save();
        }

        private static async Task<FileInfo> CreateMovie(PptPresentation ppt, RnFile file, DirectoryInfo work, IVideoSaveSettings settings, IProgress<ProgressData> progress, CancellationToken token)
        {
            progress.Report(0d, "動画作成");
            // The cast drops the fraction, so a Duration of 5.9 s is passed as 5.
            var duration = (int)file.Duration.TotalSeconds;
            if (settings.Codec == VideoSaveCodec.MP4)
            {
                var movie = work.GetNumberedFile("movie", ".mp4");
                await ppt.SaveMp4(movie.FullName, duration, settings.VerticalResolution, settings.Fps, settings.Quality, token).ConfigureAwait(false);
                return movie;
            }
            else
            {
                var movie = work.GetNumberedFile("movie", ".wmv");
                await ppt.SaveWmv(movie.FullName, duration, settings.VerticalResolution, settings.Fps, settings.Quality, token).ConfigureAwait(false);
                return movie;
            }
        }

        private static async Task<FileInfo> Join(IList<string> movies, DirectoryInfo work, IVideoSaveSettings settings, IProgress<ProgressData> progress)
        {
            progress.Report(0d, "動画結合");
            // MP4 pieces are joined with MP4Box, anything else with FFmpeg's concat. The joined
            // file is written to work.
            if (settings.Codec == VideoSaveCodec.MP4)
            {
                var joined = work.GetNumberedFile("joined", ".mp4");
                await Mp4BoxLauncher.JoinAsync(joined.FullName, movies).ConfigureAwait(false);
                return joined;
            }
            else
            {
                var joined = work.GetNumberedFile("joined", ".wmv");
                await FFmpegWrapper.ConcatAsync(joined.FullName, movies).ConfigureAwait(false);
                return joined;
            }
        }

        /// <summary>
        /// Order of steps: subtitle at dest, BGM track, optional narration track, audio mix into
        /// the movie, chapters, then the copy to dest. Each step reads the file the previous one
        /// produced.
        /// </summary>
        private async Task Finish(FileInfo movie, IList<SlideTiming> timings, RnFile file, FileInfo dest, DirectoryInfo work, IVideoSaveSettings settings, CreateSubtitle.Func createSubtitle, IProgress<ProgressData> progress, CancellationToken token)
        {
            _logger.Trace(() => string.Concat(timings));
            await createSubtitle(timings, dest, progress, token).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();

            // The relative mode measures the BGM against the movie with a dB offset. Otherwise the
            // file's 0 to 100 BgmVolume is scaled, so 50 becomes 0.5.
            var bgmVolume = settings.UseRelativeBgmVolume
                ? VolumeUtility.GetRelativeVolume(movie.FullName, file.BgmPath, settings.RelativeBgmVolumeDb)
                : file.BgmVolume / 100f;
            // The BGM step is picked from the settings and given a zero start offset.
            var bgm = CreateBgm.GetCreateBgmTrackMethod(settings)(new CreateBgm.Request(movie, file.BgmPath, bgmVolume, TimeSpan.Zero, work), progress, token);
            // The narration track is built only when splitting is on. It is null when no real
            // narration exists.
            var narration = settings.EnableNarrationTrackSplitting ? CreateNarrationTrack(timings, work, token) : null;
            var merged = await MergeAudio.GetMuxNarrationTrackMethod(settings)(
                new MergeAudio.Request(movie, narration, bgm.BgmTrack, _encodingSetting, work, settings.EnableMovieAudioLengthCorrection), progress, token).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();

            // Built from the same timings as the subtitle. The result is null when the writer
            // returns no path.
            var chapter = await CreateChapter(timings, settings, work, token).ConfigureAwait(false);
            var result = await MuxChapter.GetMuxChapterMethod(settings)(merged.MixedMovie, chapter, work, progress, token).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();

            // Overwrites any file already at the destination.
            File.Copy(result.FullName, dest.FullName, true);
            progress.Report(0d, $"{dest.FullName}に保存しました。");
        }

        /// <summary>
        /// The real narration of each animation and bookmark, placed where its subtitle starts.
        /// </summary>
        internal static FileInfo CreateNarrationTrack(IList<SlideTiming> timings, DirectoryInfo work, CancellationToken token)
        {
            // Positions are absolute in the movie: slide start plus block start, plus a bookmark's
            // own position inside the block. Example: slide at 10 s, block at 2 s, bookmark at 1.5
            // s gives 13.5 s.
            var sources = new List<WaveMixSource>();
            foreach (var slide in timings)
            {
                foreach (var block in slide.AnimationBlockTimings)
                {
                    var start = slide.Start + block.Start;
                    sources.AddRange(block.Result.Animations
                        .Where(x => x.IsNarration && !x.RealNarration.IsNullOrEmpty())
                        .Select(x => new WaveMixSource(x.RealNarration, start)));
                    sources.AddRange(block.Result.Bookmarks
                        .Where(x => !x.RealNarration.IsNullOrEmpty())
                        .Select(x => new WaveMixSource(x.RealNarration, start + x.BookMarkInfo.Position)));
                }
            }
            // With no real narration anywhere, no file is written and the merge step receives no
            // narration track.
            if (sources.Count == 0)
            {
                return null;
            }
            var track = work.GetNumberedFile("narration", ".wav");
            WaveSequenceMixer.Merge(sources, track.FullName, token);
            return track;
        }

        /// <summary>
        /// A Nero chapter file: every slide with ChapterPerSlide, else the slides with a chapter tag.
        /// </summary>
        internal static async Task<FileInfo> CreateChapter(IList<SlideTiming> timings, IVideoSaveSettings settings, DirectoryInfo work, CancellationToken token)
        {
            // With ChapterPerSlide on, untagged slides get a null name. Each chapter starts at its
            // slide's start.
            var sources = timings
                .Where(x => settings.ChapterPerSlide || x.Result.ChapterInfo != null)
                .Select(x => new ChapterSource { Name = x.Result.ChapterInfo?.Name, Position = x.Start })
                .ToList();
            var path = await NeroChapterWriter.CreateChapterAsync(work.GetNumberedFile("chapter", ".txt").FullName, sources, token).ConfigureAwait(false);
            // A null path from the writer becomes a null chapter file, which is what MuxChapter
            // then receives.
            return path == null ? null : new FileInfo(path);
        }
    }
}
