/*
 * Picks, from the caption settings, which subtitle writer a video save should run, and returns it
 * as a delegate whose signature all three writers share. A subtitle file is written only when
 * captions are shown and the caption mode is SoftSub; otherwise the skipping writer reports the
 * skip and yields null. The SRT and WebVTT writers both build their entries from slide timings
 * through SrtSourceFactory. Each then writes a file beside the destination with its own extension
 * and returns that file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.VideoSaving.Timing;
using Cydevex.RealNarrators.VideoTool.SubTitle;

namespace Cydevex.RealNarrators.VideoSaving.Subtitle
{
    // ReSharper disable once InconsistentNaming
    internal class CreateSubtitle
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The result is the written subtitle file, or null when subtitle creation was skipped, so
        /// callers must check for null before using it.
        /// </summary>
        internal delegate Task<FileInfo> Func(IList<SlideTiming> slideTimings, FileInfo destination, IProgress<ProgressData> progress, CancellationToken token);

        /// <summary>
        /// Both checks must hold, so ShowCaption with any caption mode other than SoftSub gets the
        /// skipping writer.
        /// </summary>
        public static Func GetCreateSubtitleMethod(ICaptionSettings captionSettings, IVideoSaveSettings videoSaveSettings)
        {
            if (captionSettings.ShowCaption && videoSaveSettings.CaptionMode == VideoCaptionMode.SoftSub)
            {
                Logger.Debug("字幕ファイル作成ON");
                return CreateSrtSubtitle;
            }
            else
            {
                Logger.Debug("字幕ファイル作成OFF");
                return CreateEmptySubtitle;
            }
        }

        /// <summary>
        /// Makes the same choice as GetCreateSubtitleMethod, but the enabled case writes WebVTT
        /// instead of SRT.
        /// </summary>
        public static Func GetCreateHtml5SubtitleMethod(ICaptionSettings captionSettings, IVideoSaveSettings videoSaveSettings)
        {
            if (captionSettings.ShowCaption && videoSaveSettings.CaptionMode == VideoCaptionMode.SoftSub)
            {
                Logger.Debug("字幕ファイル作成ON");
                return CreateWebVttSubtitle;
            }
            else
            {
                Logger.Debug("字幕ファイル作成OFF");
                return CreateEmptySubtitle;
            }
        }

        private static async Task<FileInfo> CreateSrtSubtitle(IList<SlideTiming> slideTimings, FileInfo destination, IProgress<ProgressData> progress, CancellationToken token)
        {
            Logger.Trace("Start subtutle creation.");
            token.ThrowIfCancellationRequested();
            // GetSources is lazy and checks the token once per animation and bookmark, so
            // cancellation can surface here while ToList runs. The materialized list is then
            // reused for both logging and writing.
            var sources = SrtSourceFactory.GetSources(slideTimings, token).ToList();
            token.ThrowIfCancellationRequested();
            Logger.Trace($"Srt entries => {sources.ToLines()}");
            var srtFile = destination.GetOtherExtension(".srt");
            Logger.Trace($" Saving srt to {srtFile}");
            // Because of ConfigureAwait(false), the rest of this method, including the progress
            // report, may run off the caller's synchronization context.
            var path = await SrtWriter.WriteSrt(srtFile.FullName, sources).ConfigureAwait(false);
            Logger.Trace($" Srt saved to {path}");
            Logger.Debug("字幕ファイルの作成が完了しました。");
            progress.Report(0, "字幕ファイルの作成が完了しました。");
            return new FileInfo(path);
        }

        private static async Task<FileInfo> CreateWebVttSubtitle(IList<SlideTiming> slideTimings, FileInfo destination, IProgress<ProgressData> progress, CancellationToken token)
        {
            Logger.Trace("Start subtutle creation.");
            token.ThrowIfCancellationRequested();
            // Cue entries come from the same factory as the SRT path; only the writer and the file
            // extension differ.
            var sources = SrtSourceFactory.GetSources(slideTimings, token).ToList();
            token.ThrowIfCancellationRequested();
            Logger.Trace($"Srt entries => {sources.ToLines()}");
            var srtFile = destination.GetOtherExtension(".vtt");
            Logger.Trace($" Saving vtt to {srtFile}");
            var path = await WebVttWriter.WriteWebVtt(srtFile.FullName, sources).ConfigureAwait(false);
            Logger.Trace($" WebVTT saved to {path}");
            Logger.Debug("字幕ファイルの作成が完了しました。");
            progress.Report(0, "字幕ファイルの作成が完了しました。");
            return new FileInfo(path);
        }

        private static Task<FileInfo> CreateEmptySubtitle(IList<SlideTiming> slideTimings, FileInfo destination, IProgress<ProgressData> progress, CancellationToken token)
        {
            Logger.Debug("字幕ファイルの作成をスキップしました。");
            progress.Report(0, "字幕ファイルの作成をスキップしました。");
            // Completes synchronously without writing anything to disk.
            return Task.FromResult<FileInfo>(null);
        }
    }
}
