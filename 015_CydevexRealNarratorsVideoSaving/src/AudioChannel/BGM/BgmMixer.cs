/*
 * Mixes a background music file into the audio of an already saved movie and writes the result to
 * a new file. MixBgm picks an MP4 or WMV path from the movie's codec. Each path measures the video
 * length, cuts the BGM to that length and extracts the movie's own audio track. It then encodes
 * the two together into one audio file and muxes that with the source movie into the destination.
 * The steps must run in this order because the cut length depends on the measured length and the
 * mix depends on both temp files.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.Audio.Cutting;
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.VideoSaving.AudioChannel.Creation;
using Cydevex.RealNarrators.VideoSaving.AudioChannel.Muxing;
using Cydevex.RealNarrators.VideoTool.Mp4Box;
using Cydevex.RealNarrators.VideoTool.MediaFoundationTool;

namespace Cydevex.RealNarrators.VideoSaving.AudioChannel.BGM
{
    public static class BgmMixer
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// ビデオにBGMを合成する。
        /// </summary>
        /// <param name="request">BGM合成リクエストデータ。</param>
        /// <remarks>既に保存済みの動画ファイルを入力にしてBGMを合成するため、
        /// 動画ファイルにBGMを埋め込んでからBGMを合成すると、BGMが二回埋め込まれることに注意。</remarks>
        public static Task<TimeSpan> MixBgm(BgmMixerRequest request)
        {
            Logger.Trace(request);
            // Codecs other than MP4 and WMV write nothing and report a zero length.
            return VideoSaveCodecHelper.GetVideoSaveCodec(request.Movie) switch
            {
                VideoSaveCodec.MP4 => MixMp4Bgm(request),
                VideoSaveCodec.WMV => MixWmvBgm(request),
                _ => Task.FromResult(TimeSpan.Zero),
            };
        }

        private static async Task<TimeSpan> MixMp4Bgm(BgmMixerRequest request)
        {
            // The video length is read first because it becomes the BGM cut length and is also the
            // method's result.
            var movieLength = MovieLength.GetMovieVideoLength(request.Movie);

            // The cut BGM goes to the shared temp directory, while the extracted movie audio goes
            // to the request's own temp directory.
            var bgmTemp = DirectoryService.TempDirectory.GetNumberedFile("bgm", ".wav");
            AudioCutter.CutAudio(request.Bgm, bgmTemp.FullName, request.BgmOffset, movieLength, request.BgmVolume);

            // Extraction cannot be cancelled, because no token is passed.
            var movieAudioTemp = await MovieAudioTrackUtility.ExtractAudioTrackFromMovie(new FileInfo(request.Movie), request.TempDirectory, request.EnableAudioLengthCorrection, CancellationToken.None);
            var movieAudio = AudioChannelFactory.CreateMp3(movieAudioTemp, null, bgmTemp, request.EncodingSetting, DirectoryService.TempDirectory);

            await Mp4BoxLauncher.MuxToMp4(
                movieAudio.FullName,
                request.Movie,
                request.Dest,
                null
            ).ConfigureAwait(false);

            return movieLength;
        }

        private static async Task<TimeSpan> MixWmvBgm(BgmMixerRequest request)
        {
            var movieLength = MovieLength.GetMovieVideoLength(request.Movie);

            var bgmTemp = DirectoryService.TempDirectory.GetNumberedFile("bgm", ".wav");
            AudioCutter.CutAudio(request.Bgm, bgmTemp.FullName, request.BgmOffset, movieLength, request.BgmVolume);

            var movieAudioTemp = await MovieAudioTrackUtility.ExtractAudioTrackFromMovie(new FileInfo(request.Movie), request.TempDirectory, request.EnableAudioLengthCorrection, CancellationToken.None);
            // This follows the same flow as the MP4 path, but the mix is encoded as WMA and muxed
            // into an ASF container.
            var movieAudio = AudioChannelFactory.CreateWma(movieAudioTemp, null, bgmTemp, request.EncodingSetting, DirectoryService.TempDirectory);

            await MediaFoundationToolLauncher.MuxToAsf(
                movieAudio.FullName,
                request.Movie,
                request.Dest,
                null
            ).ConfigureAwait(false);

            return movieLength;
        }
    }
}
