/*
 * The parts of Save video that run here: the slide timings and SRT/WebVTT subtitle entries
 * computed from an embed result whose narrations were inserted through the PowerPoint stand-in, with
 * and without frame correction; a WMV video's audio track muxed with ffmpeg; then per-slide timings,
 * chapters and cancellation. PowerPoint's export, MP4Box and Media Foundation are not here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.RealNarrators.IO;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.Tests.Audio;
using Cydevex.RealNarrators.Tests.Model;
using Cydevex.RealNarrators.VideoSaving;
using Cydevex.RealNarrators.VideoSaving.Subtitle;
using Cydevex.RealNarrators.VideoSaving.Timing;
using Cydevex.RealNarrators.VideoTool.FFmpeg;
using Cydevex.RealNarrators.VideoTool.SubTitle;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace Cydevex.RealNarrators.Tests.VideoSaving
{
    public class VideoSavingTests
    {
        /// <summary>
        /// Fixed video settings: 720 lines, 30 fps, MP4 with soft subtitles, no per-slide saving
        /// and no audio corrections. Only Fps, ChapterPerSlide and the length-correction pair can
        /// be set by a test.
        /// </summary>
        private class Settings : IVideoSaveSettings
        {
            public int VerticalResolution => 720;
            public int Fps { get; set; } = 30;
            public int Quality => 85;
            public bool SavePerSlideAndConcat => false;
            public VideoCaptionMode CaptionMode => VideoCaptionMode.SoftSub;
            public bool ChapterPerSlide { get; set; }
            public VideoSaveCodec Codec => VideoSaveCodec.MP4;
            public bool EnableNarrationTrackSplitting => false;
            public bool EnableVideoLengthCorrection { get; set; }
            public int VideoLengthCorrectionFactor { get; set; } = 30;
            public VideoBgmMode BgmMode => VideoBgmMode.EmbedToSlide;
            public bool DoNotCreateBgmSlide => false;
            public bool EnableMovieAudioLengthCorrection => false;
            public bool UseRelativeBgmVolume => false;
            public float RelativeBgmVolumeDb => 0;
            public bool EnableAacAntiNoiseFilter => false;
            public int AacAntiNoiseFilterFactor => 0;
            public bool ResampleAllSoundByPowerPoint => false;
        }

        /// <summary>
        /// Two slides of 2 s: the first has a narration at its start and one with its title's animation,
        /// the second a 1 s transition and one narration. Each narration effect lasts as long as its sound.
        /// </summary>
        private static EmbedResult Embedded(DirectoryInfo dir)
        {
            var path = TestPresentation.Create(dir, "", "");
            using var ppt = new PptPresentation(path, new PptApplication());
            var first = ppt.GetSlideEditor(256);
            // The single effect in the first block of slide 256. The second block pairs it with a
            // narration set to start with it.
            var title = first.GetEffectInfoBlocks()[0].Single();
            AnimationEmbedResult Narrate(SlideEditor editor, EffectInfo target, EffectOption option, string caption, double seconds)
            {
                var sound = AudioFiles.WriteTone(Path.Combine(dir.FullName, caption + ".wav"), 22050, 1, seconds);
                // Each result keeps the narration effect, the caption text that becomes the
                // subtitle, and the sound file.
                return new AnimationEmbedResult(editor.EmbedNarration(new Narration(sound), target, option, EffectMoveOption.None).NarrationEffect, caption, new[] { sound });
            }
            AnimationBlockEmbedResult Block(params AnimationEmbedResult[] animations) => new AnimationBlockEmbedResult(animations, new List<BookmarkEmbedResult>());
            var slides = new List<SlideEmbedResult>
            {
                new SlideEmbedResult(new[] { Block(Narrate(first, null, EffectOption.AfterPrevious, "はじめに", 0.8)), Block(new AnimationEmbedResult(title), Narrate(first, title, EffectOption.WithPrevious, "アニメと", 0.4)) },
                    256, new SlideTransitionInfo(), TimeSpan.FromSeconds(2), new ChapterInfo("章")),
                new SlideEmbedResult(new[] { Block(Narrate(ppt.GetSlideEditor(257), null, EffectOption.AfterPrevious, "二枚目", 1.6)) },
                    257, new SlideTransitionInfo(PpEntryEffect.ppEffectUncoverLeft, TimeSpan.FromSeconds(1), PpTransitionSpeed.ppTransitionSpeedFast), TimeSpan.FromSeconds(2)),
            };
            return new EmbedResult(null, path, null, slides);
        }

        private static IEnumerable<(string, double, double)> Entries(IList<SlideTiming> timings, CancellationToken token = default) =>
            SrtSourceFactory.GetSources(timings, token).Select(x => (x.Text, x.Start.TotalSeconds, x.End.TotalSeconds));

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task SubtitlesFollowTheSlideTimingsOfTheEmbedResult(bool correction)
        {
            var dir = TestPresentation.NewDirectory();
            // The theory runs with length correction off and on, and the same timings are expected
            // both ways.
            var timings = VideoTiming.GetTimings(Embedded(dir), new Settings { EnableVideoLengthCorrection = correction }).ToList();

            // Slide 256 keeps its 2 s, because its narrations end at 1.2 s. Slide 257 starts at 2
            // s and lasts 2.6 s: its 1 s transition plus the 1.6 s tone, more than its 2 s slide
            // length.
            Assert.Equal(new[] { (0d, 2d), (2d, 2.6) }, timings.Select(x => (x.Start.TotalSeconds, x.Length.TotalSeconds)));
            var entries = Entries(timings).ToList();
            // The title narration starts with the title's animation after the first narration's
            // 0.8 s and ends 0.4 s later, at 1.2. The second slide's narration follows its
            // transition, from 2 + 1 = 3 to 4.6.
            Assert.Equal(new[] { ("はじめに", 0d, 0.8), ("アニメと", 0.8, 1.2), ("二枚目", 3d, 4.6) }, entries);

            var sources = SrtSourceFactory.GetSources(timings, CancellationToken.None).ToList();
            var srt = await SrtWriter.WriteSrt(Path.Combine(dir.FullName, "v.srt"), sources);
            var vtt = await WebVttWriter.WriteWebVtt(Path.Combine(dir.FullName, "v.vtt"), sources);
            // SRT separates milliseconds with a comma, WebVTT with a dot.
            Assert.Contains("00:00:03,000 --> 00:00:04,600", File.ReadAllText(srt));
            Assert.Contains("00:00:03.000 --> 00:00:04.600", File.ReadAllText(vtt));
        }

        [Fact]
        public async Task OneSlideStartsAtZeroChaptersMarkTheSlidesAndCancellationStops()
        {
            var dir = TestPresentation.NewDirectory();
            var embed = Embedded(dir);
            var settings = new Settings { EnableVideoLengthCorrection = true };

            // Alone, the slide is the first one: an uncover transition has nothing to uncover.
            Assert.Equal(new[] { ("二枚目", 0d, 1.6) }, Entries(VideoTiming.GetTimings(embed, 257, settings).ToList()));

            var timings = VideoTiming.GetTimings(embed, settings).ToList();
            // Only slide 256 has a ChapterInfo, so without ChapterPerSlide the file holds a single
            // chapter at 0 named 章.
            var tagged = await VideoSavingService.CreateChapter(timings, settings, dir, CancellationToken.None);
            Assert.Equal(new[] { "CHAPTER01=0:00:00.000", "CHAPTER01NAME=章" }, File.ReadAllLines(tagged.FullName));
            settings.ChapterPerSlide = true;
            // ChapterPerSlide gives every slide a chapter, and an unnamed slide is named by its
            // number. Skip(2) passes over the first chapter's two lines to check that slide 257
            // starts at 2 s.
            var perSlide = await VideoSavingService.CreateChapter(timings, settings, dir, CancellationToken.None);
            Assert.Equal(new[] { "CHAPTER02=0:00:02.000", "CHAPTER02NAME=chapter 2" }, File.ReadAllLines(perSlide.FullName).Skip(2));

            // The token is already cancelled, so enumerating the entries throws.
            Assert.Throws<OperationCanceledException>(() => Entries(timings, new CancellationToken(true)).ToList());
        }

        /// <summary>
        /// ffmpeg at an absolute path under /usr/bin.
        /// </summary>
        private sealed class Debian : IFFmpegSetting
        {
            public string FFmpeg => "/usr/bin/ffmpeg";
            public FileSourceType FFmpegSource => FileSourceType.AbsoluteDir;
        }

        private static string Run(string exe, string args)
        {
            // Stdout is read asynchronously while stderr is read to the end, so neither redirected
            // pipe can fill up and stall the child process before WaitForExit.
            using var p = Process.Start(new ProcessStartInfo(exe, args) { RedirectStandardOutput = true, RedirectStandardError = true });
            var output = p.StandardOutput.ReadToEndAsync();
            p.StandardError.ReadToEnd();
            p.WaitForExit();
            return output.Result;
        }

        [Fact]
        public async Task AWmvVideoGetsItsAudioTrackThroughFFmpeg()
        {
            var dir = TestPresentation.NewDirectory().FullName;
            var video = Path.Combine(dir, "movie.wmv");
            var audio = Path.Combine(dir, "track.wma");
            // Makes a 1 s 32x32 test pattern in WMV2 and a 1 s sine tone in WMA2 from ffmpeg's
            // lavfi sources.
            Run("/usr/bin/ffmpeg", $"-y -f lavfi -i testsrc=duration=1:size=32x32:rate=10 -c:v wmv2 \"{video}\"");
            Run("/usr/bin/ffmpeg", $"-y -f lavfi -i sine=duration=1 -c:a wmav2 \"{audio}\"");
            // Initialize is called first; AsfMuxSupported and MuxAsf are used only after it.
            await FFmpegWrapper.Initialize(new Debian());
            Assert.True(FFmpegWrapper.AsfMuxSupported);

            var muxed = await FFmpegWrapper.MuxAsf(video, audio, Path.Combine(dir, "mixed.wmv"), new Debian());

            // ffprobe prints one codec type per stream as header-less CSV, so the muxed file must
            // contain a video stream followed by an audio stream.
            Assert.Equal("video\naudio", Run("/usr/bin/ffprobe", $"-v error -show_entries stream=codec_type -of csv=p=0 \"{muxed}\"").Trim());
        }
    }
}
