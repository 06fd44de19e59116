/*
 * Audio of a presentation saved as the menu's Save audio does: each slide's note split and
 * synthesised through VoiceService on the Hitachi engine stand-in, encoded as WAV (8-bit and float;
 * 16-bit needs Windows' ACM), per file, per slide and for a range; then cancellation.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.AudioSaving;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.Tests.Audio;
using Cydevex.RealNarrators.Tests.Model;
using Cydevex.RealNarrators.Tests.Playback;
using Cydevex.RealNarrators.Tests.Text;
using NAudio.Wave;
using NLog;
using Xunit;

namespace Cydevex.RealNarrators.Tests.AudioSaving
{
    /// <summary>
    /// Tests save a two-slide presentation's narration as WAV files and read the files back with
    /// NAudio's WaveFileReader to compare their sample format and length. Setup initialises the
    /// encoders, writes the presentation into a fresh directory, opens it into a file list and
    /// builds an AudioSavingService for one bit depth. The theory checks bits per sample and that
    /// the whole-file length equals the two per-slide files together. The fact checks that a range
    /// save is shorter than a whole save, and that an already cancelled token yields Cancel with no
    /// file written.
    /// </summary>
    public class AudioSavingTests
    {
        /// <summary>
        /// A Progress with no handler, so every report the service makes is dropped.
        /// </summary>
        private static readonly IProgress<ProgressData> NoProgress = new Progress<ProgressData>();

        /// <summary>
        /// The first note puts an SAnime1 tag between two phrases, so the splitter sees a tagged
        /// note; the second note is plain text.
        /// </summary>
        private static async Task<(AudioSavingService, RnFile, DirectoryInfo)> Setup(BitDepth depth)
        {
            await Encoders.Initialize();
            var dir = TestPresentation.NewDirectory();
            var list = new RnFileList(null);
            await FileListTests.OpenService(list).OpenFileAsync(new[] { TestPresentation.Create(dir, "はじめに<SAnime1>アニメのあと", "二枚目のスライドです") });
            var (voices, provider) = VoiceServiceTests.Service();
            // Only the bit depth is set on the WaveSetting; the null logger discards all log
            // output.
            var service = new AudioSavingService(voices, TextSplitterTests.Splitter(), provider, new WaveSetting { WaveBitDepth = depth }, LogManager.CreateNullLogger());
            return (service, list.Single(), dir);
        }

        /// <summary>
        /// The using declaration disposes the reader on return, so the WAV file is not left open
        /// for later saves or reads.
        /// </summary>
        private static (WaveFormat, TimeSpan) Read(string path)
        {
            using var reader = new WaveFileReader(path);
            return (reader.WaveFormat, reader.TotalTime);
        }

        /// <summary>
        /// Bd8 must give 8 bits per sample and BdFloat 32, which is the width of an IEEE float
        /// sample.
        /// </summary>
        [Theory]
        [InlineData(BitDepth.Bd8, 8)]
        [InlineData(BitDepth.BdFloat, 32)]
        public async Task NarrationIsSavedPerFileAndPerSlide(BitDepth depth, int bits)
        {
            var (service, file, dir) = await Setup(depth);
            var whole = Path.Combine(dir.FullName, "whole.wav");

            Assert.Equal(AudioSaveResult.Ok, await service.SaveAudio(new AudioSave(file, new FileInfo(whole)), NoProgress, CancellationToken.None));
            // The per-slide save writes into the directory, naming its files slides_001.wav and
            // slides_002.wav as read below.
            Assert.Equal(AudioSaveResult.Ok, await service.SaveAudioPerSlide(new AudioSavePerSlide(file, dir), NoProgress, CancellationToken.None));

            var (format, length) = Read(whole);
            Assert.Equal(bits, format.BitsPerSample);
            var first = Read(Path.Combine(dir.FullName, "slides_001.wav")).Item2;
            var second = Read(Path.Combine(dir.FullName, "slides_002.wav")).Item2;
            // Each slide must give more than 0.2 s of audio, so both notes really produced speech.
            Assert.True(first > TimeSpan.FromSeconds(0.2) && second > TimeSpan.FromSeconds(0.2));
            // The whole file must match the two slides' sum within 20 ms; for example, 1.50 s
            // whole against 0.70 + 0.79 s leaves 10 ms and passes.
            Assert.InRange((length - first - second).TotalMilliseconds, -20, 20);
        }

        [Fact]
        public async Task ARangeSpeaksOnlyItsSlidesAndCancellationSavesNothing()
        {
            var (service, file, dir) = await Setup(BitDepth.Bd8);
            var range = new RnSlideRange(file);
            range.AddSelection(257);
            var second = Path.Combine(dir.FullName, "second.wav");
            var all = Path.Combine(dir.FullName, "all.wav");

            Assert.Equal(AudioSaveResult.Ok, await service.SaveAudioRange(new AudioSaveRange(range, new FileInfo(second)), NoProgress, CancellationToken.None));
            Assert.Equal(AudioSaveResult.Ok, await service.SaveAudio(new AudioSave(file, new FileInfo(all)), NoProgress, CancellationToken.None));
            // The range file must be at least 0.2 s shorter than the whole file, so the range
            // leaves out speech that the whole save includes.
            Assert.True(Read(second).Item2 < Read(all).Item2 - TimeSpan.FromSeconds(0.2));

            var canceled = Path.Combine(dir.FullName, "canceled.wav");
            // The token is cancelled before the call starts, so the save must report Cancel and
            // leave no file behind.
            Assert.Equal(AudioSaveResult.Cancel, await service.SaveAudio(new AudioSave(file, new FileInfo(canceled)), NoProgress, new CancellationToken(true)));
            Assert.False(File.Exists(canceled));
        }
    }
}
