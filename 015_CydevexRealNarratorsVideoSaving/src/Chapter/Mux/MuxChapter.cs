/*
 * Chooses, from the save settings, how a chapter file gets merged into a saved movie. For MP4
 * output the chosen method runs MP4Box to write a merged copy into the working directory and
 * returns that copy. For any other codec it returns a no-op that reports a skip and hands back the
 * input movie. Both methods return a FileInfo, either the new file or the unchanged input.
 */
using NLog;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.VideoTool.Mp4Box;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.VideoSaving.Chapter.Mux
{
    static class MuxChapter
    {
        /// <summary>
        /// Both methods share this signature, so callers can invoke whichever one is returned in
        /// the same way.
        /// </summary>
        internal delegate Task<FileInfo> Func(FileInfo movie, FileInfo chapterInfo, DirectoryInfo workingDirectory, IProgress<ProgressData> progress, CancellationToken token);

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public static Func GetMuxChapterMethod(IVideoSaveSettings videoSaveSettings)
        {
            if (videoSaveSettings.Codec != VideoSaveCodec.MP4)
            {
                Logger.Debug("チャプター統合OFF: コンテナがMP4でない");
                return new Func(EmptyMuxChapter);
            }
            else
            {
                Logger.Debug("チャプター統合ON");
                return new Func(MuxChapter.MuxChapterImpl);
            }
        }

        private static Task<FileInfo> EmptyMuxChapter(FileInfo movie, FileInfo chapterInfo, DirectoryInfo workingDirectory, IProgress<ProgressData> progress, CancellationToken token)
        {
            Logger.Debug("チャプター統合スキップ");
            progress.Report(0, "チャプター情報ファイルの統合がスキップされました。");
            return Task.FromResult(movie);
        }

        static async Task<FileInfo> MuxChapterImpl(FileInfo movie, FileInfo chapterInfo, DirectoryInfo workingDirectory, IProgress<ProgressData> progress, CancellationToken token)
        {
            // A missing chapter file is not an error: the step reports a skip and returns the
            // input movie unchanged.
            if (chapterInfo == null)
            {
                Logger.Debug("チャプター統合スキップ: request.ChapterInfo is null");
                progress.Report(0, "チャプター情報ファイルが見つからないため、統合がスキップされました。");
                return movie;
            }

            // Writing to a separate file leaves the input movie intact, and the output keeps the
            // movie's extension.
            var dest = workingDirectory.GetNumberedFile("chapter", movie.Extension);

            Logger.Debug($"チャプター作成開始: mov = {movie}. chapter = {chapterInfo}. dest = {dest}");
            await Mp4BoxLauncher.AddChapterAsync(movie.FullName, chapterInfo.FullName, dest.FullName, null).ConfigureAwait(false);
            Logger.Debug($"チャプター作成終了: mov = {movie}. chapter = {chapterInfo}. dest = {dest}");

            // Success is judged only by whether the output file exists afterwards; if it does not,
            // the step throws.
            if (File.Exists(dest.FullName))
            {
                progress.Report(0, "チャプター情報ファイルの作成が完了しました。");
                return dest;
            }
            else
            {
                throw new Exception("チャプター情報の統合に失敗しました。");
            }
        }
    }
}
