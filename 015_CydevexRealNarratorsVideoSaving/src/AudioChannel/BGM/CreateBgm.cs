/*
 * Builds an optional BGM audio track for a movie, chosen by the save settings' BGM mode.
 * GetCreateBgmTrackMethod returns one of two functions with the same Func signature. In mix mode
 * the function cuts the BGM file to the movie's video length into a numbered WAV in the working
 * directory. Otherwise it only reports that the step was skipped. Both return a Result, and a null
 * BgmTrack means no track was made.
 */
using System;
using System.IO;
using System.Threading;
using NLog;
using Cydevex.RealNarrators.Audio.Cutting;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.Notification;

namespace Cydevex.RealNarrators.VideoSaving.AudioChannel.BGM
{
    class CreateBgm
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public static Func GetCreateBgmTrackMethod(IVideoSaveSettings videoSaveSettings)
        {
            // EmbedToSlide, the enum's only other value, falls through to the function that
            // creates nothing.
            if (videoSaveSettings.BgmMode == VideoBgmMode.MixToMovie)
            {
                Logger.Trace("BGM合成モード");
                return CreateBgmTrack;
            }
            else
            {
                Logger.Trace("BGM埋め込みモード");
                return EmptyCreateBgmTrack;
            }
        }

        private static Result CreateBgmTrack(Request request, IProgress<ProgressData> progress, CancellationToken token)
        {
            // The length is read before the BGM check, so even a missing BGM still waits on the
            // movie file and opens it through Media Foundation.
            var length = MovieLength.GetMovieVideoLength(request.MovieFile.FullName);
            string? bgm = request.Bgm;
            // A null, blank or nonexistent BGM path yields an empty Result rather than an error.
            if (string.IsNullOrWhiteSpace(bgm) || !File.Exists(bgm))
            {
                Logger.Debug("BGMなし");
                progress.Report(0, "BGM合成モード: BGM設定なし。BGMデータの作成をスキップしました。");
                return new Result();
            }
            var bgmTemp = request.WorkingDirectory.GetNumberedFile("bgm", ".wav");
            Logger.Debug($"BGMカット {bgm}: {request.Offset} - {length} @ Volume={request.BgmVolume}");
            progress.Report(0, $"BGM合成モード: ファイル{bgm}から、{request.Offset}から{length}の範囲、音量{request.BgmVolume}でBGMデータを作成します。");
            AudioCutter.CutAudio(bgm, bgmTemp.FullName, request.Offset, length, request.BgmVolume);
            // The movie length travels with the track, so callers get the cut length without
            // measuring again.
            return new Result(bgmTemp, length);
        }

        private static Result EmptyCreateBgmTrack(Request request, IProgress<ProgressData> progress, CancellationToken token)
        {
            Logger.Debug("BGMデータ作成スキップモード");
            progress.Report(0, $"BGM埋め込みモード: BGMデータの作成をスキップしました。");
            return new Result();
        }

        internal class Request
        {
            public Request(FileInfo movieFile, string? bgm, float bgmVolume, TimeSpan offset, DirectoryInfo workingDirectory)
            {
                MovieFile = movieFile;
                Bgm = bgm;
                BgmVolume = bgmVolume;
                Offset = offset;
                WorkingDirectory = workingDirectory;
            }

            public FileInfo MovieFile { get; }

            public string? Bgm { get; }
            public float BgmVolume { get; }
            public TimeSpan Offset { get; }
            public DirectoryInfo WorkingDirectory { get; }
        }

        /// <summary>
        /// The parameterless constructor marks the no-BGM case: a null track and a zero length.
        /// </summary>
        internal class Result
        {
            public FileInfo? BgmTrack { get; }

            public TimeSpan MovieLength { get; }

            public Result()
            {
                BgmTrack = null;
                MovieLength = TimeSpan.Zero;
            }

            public Result(FileInfo? bgmTrack, TimeSpan movieLength)
            {
                BgmTrack = bgmTrack;
                MovieLength = movieLength;
            }
        }

        internal delegate Result Func(Request request, IProgress<ProgressData> progress, CancellationToken token);
    }
}
