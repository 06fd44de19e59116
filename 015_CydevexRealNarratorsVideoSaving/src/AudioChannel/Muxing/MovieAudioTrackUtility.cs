/*
 * Extracts a movie's audio into a WAV file in the working directory and, when asked, stretches or
 * shrinks it so its sample count matches the movie's. The public method always writes the raw WAV
 * first, then may write a second, corrected WAV next to it. Correction falls back to the raw file
 * when the mismatch is too small or too large, or when anything throws. The raw file remains in
 * the working directory either way.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using NAudio.Wave;
using NLog;
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.Audio.Wave;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.VideoSaving.AudioChannel.BGM;
namespace Cydevex.RealNarrators.VideoSaving.AudioChannel.Muxing
{
    public static class MovieAudioTrackUtility
    {
        private static readonly NLog.ILogger Logger = NLog.LogManager.GetCurrentClassLogger();
        public static async Task<FileInfo> ExtractAudioTrackFromMovie(FileInfo movie, DirectoryInfo workingDirectory, bool enableCorrection, CancellationToken token)
        {
            var rawMovieAudio = workingDirectory.GetNumberedFile("movieAudio", ".wav");
            MovieAudioTrackUtility.ExtractAudioTrackFromMovie(movie, rawMovieAudio);
            // With correction off, the raw extraction is returned as is.
            if (enableCorrection == false)
            {
                return rawMovieAudio;
            }
            var corrected = await CorrectAudioTrackLength(movie, rawMovieAudio, workingDirectory);
            MovieAudioTrackUtility.LogMovieAudioLength(movie, rawMovieAudio, corrected);
            return corrected;
        }
        private static async Task<FileInfo> CorrectAudioTrackLength(FileInfo movie, FileInfo audio, DirectoryInfo workingDirectory)
        {
            Logger.Info("動画から抽出した音声データの長さの補正を試行します。");
            try
            {
                var movieAudioLength = MovieLength.GetMovieAudioLength(movie.FullName);
                var audioLength = MovieLength.GetMovieAudioLength(audio.FullName);
                Logger.Debug($"元の音声再生時間 {movieAudioLength}, 抽出した音声再生時間 {audioLength}");
                using (var movieReader = new MediaFoundationReader(movie.FullName))
                using (var audioReader = new MediaFoundationReader(audio.FullName))
                {
                    // A sample count here is seconds × rate × channels. For example, 10 s at 48000
                    // Hz stereo gives 960000. The second reader reads the WAV written earlier, not
                    // the movie.
                    var movieSampleCount = movieReader.TotalTime.TotalSeconds * movieReader.WaveFormat.SampleRate * movieReader.WaveFormat.Channels;
                    var auidoSampleCount = audioReader.TotalTime.TotalSeconds * audioReader.WaveFormat.SampleRate * audioReader.WaveFormat.Channels;
                    Logger.Debug($"元の音声再生時間 {movieReader.TotalTime.TotalSeconds}秒, 抽出した音声再生時間 {audioReader.TotalTime.TotalSeconds}秒");
                    // A ratio above 1 means the extracted audio is shorter than the movie.
                    // Example: 960000 / 959040 ≈ 1.001, a change of 0.1%, which falls inside the
                    // window below and is expanded.
                    var ratio = movieSampleCount / auidoSampleCount;
                    var change = Math.Abs(1.0 - ratio);
                    Logger.Debug($"元のサンプル数 {movieSampleCount}, 抽出した音声のサンプル数 {auidoSampleCount}, 元のサンプル数/抽出した音声のサンプル数 {ratio}, 変化量 {change * 100.0}%");
                    // Correction runs only when the change lies between 0.02% and 1%. For example,
                    // a change of 0.0001 or of 0.02 returns the raw file unchanged.
                    if (change < 0.0002)
                    {
                        Logger.Info("変化量が0.02%以内のため、安全に補正できません。補正前のデータで続行します。");
                        return audio;
                    }
                    if (change > 0.01)
                    {
                        Logger.Info("変化量が1%を超えているため、安全に補正できません。補正前のデータで続行します。");
                        return audio;
                    }

                    Logger.Info($"音声データの長さが{ratio * 100.0}%になるように補正します。");
                    // The ratio cannot be exactly 1 here, because such a change was rejected
                    // above. So each case either expands or shrinks, using the ratio as given.
                    if (ratio > 1)
                    {
                        var corrected = new SimpleExpandSampleProvider(audioReader.ToSampleProvider(), ratio).ToWaveProvider16();
                        // The corrected audio goes to a new numbered file, so the raw extraction
                        // is not overwritten while audioReader is still reading it.
                        var correctedFile = workingDirectory.GetNumberedFile("movieAudio", ".wav");
                        WaveEncoder.Save(corrected, correctedFile.FullName);
                        return correctedFile;
                    }
                    else
                    {
                        var corrected = new SimpleShrinkSampleProvider(audioReader.ToSampleProvider(), ratio).ToWaveProvider16();
                        var correctedFile = workingDirectory.GetNumberedFile("movieAudio", ".wav");
                        WaveEncoder.Save(corrected, correctedFile.FullName);
                        return correctedFile;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while measuring, reading or saving returns the uncorrected file
                // instead of stopping the save.
                Logger.Error(ex, "音声データの長さの補正に失敗しました。補正前のデータで続行します。");
                return audio;
            }
        }
        /// <summary>
        /// Writes whatever the Media Foundation reader decodes from the movie straight to WAV, with
        /// no resampling.
        /// </summary>
        internal static void ExtractAudioTrackFromMovie(FileInfo fileInfo, FileInfo rawMovieAudio)
        {
            using (var movieReader = new MediaFoundationReader(fileInfo.FullName))
            {
                WaveEncoder.Save(movieReader, rawMovieAudio.FullName);
            }
        }
        internal static void LogMovieAudioLength(FileInfo fileInfo, FileInfo rawMovieAudio, FileInfo corrected1)
        {
            // The four length measurements run only when Trace is enabled, so no files are opened
            // otherwise. The result is logged at Info level.
            if (Logger.IsTraceEnabled)
            {
                var movieVideoLength = MovieLength.GetMovieVideoLength(fileInfo.FullName);
                var movieAudioLength = MovieLength.GetMovieAudioLength(fileInfo.FullName);
                var audioLength = MovieLength.GetMovieAudioLength(rawMovieAudio.FullName);
                var corrected1Length = MovieLength.GetMovieAudioLength(corrected1.FullName);
                Logger.Info($"動画ビデオ時間 {movieVideoLength}, 動画オーディオ時間 {movieAudioLength}, 抽出後動画オーディオ時間 {audioLength}, 補正後動画オーディオ時間 {corrected1Length}");
            }
        }
    }
}
