/*
 * Chooses and runs the step that puts a mixed audio track into a saved movie.
 * GetMuxNarrationTrackMethod picks a delegate from the save settings. The caller invokes it with a
 * Request and gets back a Result that holds the movie to use and the mixed audio file. On the
 * muxing paths the movie's own audio is extracted, mixed with narration and music by
 * AudioChannelFactory, then muxed with an external tool into a new numbered file in the working
 * directory. The input movie is left as it is.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.VideoSaving.AudioChannel.Creation;
using Cydevex.RealNarrators.VideoTool.FFmpeg;
using Cydevex.RealNarrators.VideoTool.Mp4Box;
using Cydevex.RealNarrators.VideoTool.MediaFoundationTool;
namespace Cydevex.RealNarrators.VideoSaving.AudioChannel.Muxing
{
    internal static class MergeAudio
    {
        private static readonly NLog.ILogger Logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Muxing is chosen only when narration track splitting is on or music is mixed into the
        /// movie. In that case a codec other than MP4 or WMV throws here, before any file work
        /// starts.
        /// </summary>
        public static MergeAudio.Func GetMuxNarrationTrackMethod(IVideoSaveSettings videoSaveSettings)
        {
            if ((videoSaveSettings.EnableNarrationTrackSplitting || (videoSaveSettings.BgmMode == VideoBgmMode.MixToMovie)))
            {
                switch (videoSaveSettings.Codec)
                {
                    case VideoSaveCodec.MP4:
                        MergeAudio.Logger.Debug("\u97F3\u58F0\u30C7\u30FC\u30BF\u30D5\u30A1\u30A4\u30EB\u7D71\u5408(MP3->MP4)");
                        return MergeAudio.MuxMp4NarrationTrack;
                    case VideoSaveCodec.WMV:
                        MergeAudio.Logger.Debug("\u97F3\u58F0\u30C7\u30FC\u30BF\u30D5\u30A1\u30A4\u30EB\u7D71\u5408(WMA->WMV)");
                        return MergeAudio.MuxWmvNarrationTrack;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                MergeAudio.Logger.Debug("\u97F3\u58F0\u30C7\u30FC\u30BF\u30D5\u30A1\u30A4\u30EB\u7D71\u5408\u306A\u3057");
                return MergeAudio.MuxEmptyNarrationTrack;
            }
        }
        private static async Task<MergeAudio.Result> MuxMp4NarrationTrack(MergeAudio.Request request, IProgress<ProgressData> progress, CancellationToken token)
        {
            // With neither narration nor music there is nothing to add, so the original movie is
            // returned with a null audio track and no extraction takes place.
            if ((request.NarrationTrack == null && request.BgmTrack == null))
            {
                MergeAudio.Logger.Debug("\u97F3\u58F0\u30C7\u30FC\u30BF\u30D5\u30A1\u30A4\u30EB\u7D71\u5408MP4: \u30B9\u30AD\u30C3\u30D7");
                progress.Report(0, "Mp4ファイルへの音声データファイルの統合はスキップされました。");
                return new MergeAudio.Result(request.Movie, null);
            }
            // Cancellation is checked only between steps. CreateMp3 and the Mp4Box call receive no
            // token, so a cancel during them is not seen here.
            token.ThrowIfCancellationRequested();
            var movieAudio = await MovieAudioTrackUtility.ExtractAudioTrackFromMovie(request.Movie, request.WorkingDirectory, request.EnableAudioLengthCorrection, token);
            var audioTrack = AudioChannelFactory.CreateMp3(movieAudio, request.NarrationTrack, request.BgmTrack, request.EncodingSetting, request.WorkingDirectory);
            token.ThrowIfCancellationRequested();
            // The mux writes to a fresh file rather than over request.Movie, so the source movie
            // stays intact if the tool fails.
            var safeDest = request.WorkingDirectory.GetNumberedFile("mixed", ".mp4");
            // Mp4Box takes the audio path first and the movie second, while FFmpeg's MuxAsf below
            // takes the movie first. Keep each call's argument order when changing either one.
            await Mp4BoxLauncher.MuxToMp4(audioTrack.FullName, request.Movie.FullName, safeDest.FullName).ConfigureAwait(false);
            MergeAudio.Logger.Debug("\u97F3\u58F0\u30C7\u30FC\u30BF\u30D5\u30A1\u30A4\u30EB\u7D71\u5408MP4: " + audioTrack.FullName + " to " + safeDest.FullName);
            progress.Report(0, "Mp4ファイルに音声データファイルが統合されました。");
            return new MergeAudio.Result(safeDest, audioTrack);
        }
        private static async Task<MergeAudio.Result> MuxWmvNarrationTrack(MergeAudio.Request request, IProgress<ProgressData> progress, CancellationToken token)
        {
            if ((request.NarrationTrack == null && request.BgmTrack == null))
            {
                MergeAudio.Logger.Debug("\u97F3\u58F0\u30C7\u30FC\u30BF\u30D5\u30A1\u30A4\u30EB\u7D71\u5408WMV: \u30B9\u30AD\u30C3\u30D7");
                progress.Report(0, "WMVファイルへの音声データファイルの統合はスキップされました。");
                return new MergeAudio.Result(request.Movie, null);
            }
            // Both branches make the WMA track the same way and differ only in the muxer: FFmpeg
            // when it reports ASF mux support, otherwise the Media Foundation tool, which takes
            // audio first like Mp4Box.
            if (FFmpegWrapper.AsfMuxSupported)
            {
                MergeAudio.Logger.Debug("Multiplex by FFmpeg.");
                progress.Report(0, "FFmpegを利用して、Mp4ファイルに音声データファイルを統合します。");
                token.ThrowIfCancellationRequested();
                var movieAudio = await MovieAudioTrackUtility.ExtractAudioTrackFromMovie(request.Movie, request.WorkingDirectory, request.EnableAudioLengthCorrection, token);
                var audioTrack = AudioChannelFactory.CreateWma(movieAudio, request.NarrationTrack, request.BgmTrack, request.EncodingSetting, request.WorkingDirectory);
                token.ThrowIfCancellationRequested();
                var safeDest = request.WorkingDirectory.GetNumberedFile("mixed", ".wmv");
                await FFmpegWrapper.MuxAsf(request.Movie.FullName, audioTrack.FullName, safeDest.FullName);
                MergeAudio.Logger.Debug("\u97F3\u58F0\u30C7\u30FC\u30BF\u30D5\u30A1\u30A4\u30EB\u7D71\u5408WMV: " + audioTrack.FullName + " to " + safeDest.FullName);
                progress.Report(0, "WMVファイルに音声データファイルが統合されました。");
                return new MergeAudio.Result(safeDest, audioTrack);
            }
            else
            {
                MergeAudio.Logger.Debug("Multiplex by Media Foundation.");
                token.ThrowIfCancellationRequested();
                var movieAudio = await MovieAudioTrackUtility.ExtractAudioTrackFromMovie(request.Movie, request.WorkingDirectory, request.EnableAudioLengthCorrection, token);
                var audioTrack = AudioChannelFactory.CreateWma(movieAudio, request.NarrationTrack, request.BgmTrack, request.EncodingSetting, request.WorkingDirectory);
                token.ThrowIfCancellationRequested();
                var safeDest = request.WorkingDirectory.GetNumberedFile("mixed", ".wmv");
                await MediaFoundationToolLauncher.MuxToAsf(audioTrack.FullName, request.Movie.FullName, safeDest.FullName);
                MergeAudio.Logger.Debug("\u97F3\u58F0\u30C7\u30FC\u30BF\u30D5\u30A1\u30A4\u30EB\u7D71\u5408WMV: " + audioTrack.FullName + " to " + safeDest.FullName);
                progress.Report(0, "WMVファイルに音声データファイルが統合されました。");
                return new MergeAudio.Result(safeDest, audioTrack);
            }
        }
        /// <summary>
        /// Returns an already completed task so this skip path fits the same delegate type as the
        /// async muxers.
        /// </summary>
        private static Task<MergeAudio.Result> MuxEmptyNarrationTrack(MergeAudio.Request request, IProgress<ProgressData> progress, CancellationToken token)
        {
            MergeAudio.Logger.Debug("\u97F3\u58F0\u30C7\u30FC\u30BF\u30D5\u30A1\u30A4\u30EB\u7D71\u5408\u30B9\u30AD\u30C3\u30D7");
            progress.Report(0, "必要がないため、音声データファイルの統合はスキップされました。");
            return Task.FromResult(new MergeAudio.Result(request.Movie, null));
        }
        #region Declarations
        /// <summary>
        /// An immutable set of inputs for one mux call. NarrationTrack and BgmTrack may be null,
        /// and when both are null the muxers skip. Movie and WorkingDirectory are used on every
        /// muxing path.
        /// </summary>
        internal class Request
        {
            public Request(FileInfo movie, FileInfo narrationTrack, FileInfo bgmTrack, IEncodingSetting encodingSetting, DirectoryInfo workingDirectory, bool enableAudioLengthCorrection)
            {
                this.Movie = movie;
                NarrationTrack = narrationTrack;
                BgmTrack = bgmTrack;
                EncodingSetting = encodingSetting;
                WorkingDirectory = workingDirectory;
                EnableAudioLengthCorrection = enableAudioLengthCorrection;
            }
            public FileInfo Movie { get; }
            public FileInfo NarrationTrack { get; }
            public FileInfo BgmTrack { get; }
            public IEncodingSetting EncodingSetting { get; }
            public DirectoryInfo WorkingDirectory { get; }
            public bool EnableAudioLengthCorrection { get; }
        }
        /// <summary>
        /// MixedMovie is either the newly muxed file or the unchanged input movie. AudioTrack is
        /// null whenever muxing was skipped.
        /// </summary>
        internal class Result
        {
            public Result(FileInfo mixedMovie, FileInfo audioTrack)
            {
                MixedMovie = mixedMovie;
                AudioTrack = audioTrack;
            }
            public FileInfo MixedMovie { get; }
            public FileInfo AudioTrack { get; }
        }
        /// <summary>
        /// The shared signature of the three muxing strategies, so callers can run whichever one
        /// GetMuxNarrationTrackMethod returns.
        /// </summary>
        internal delegate Task<Result> Func(MergeAudio.Request request, IProgress<ProgressData> progress, CancellationToken token);
        #endregion
    }
}
