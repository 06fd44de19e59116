using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.Audio.FFmpeg;
using Cysharp.Diagnostics;
using NAudio.Wave;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Audio
{
    public class EncodingTests : IDisposable
    {
        private static readonly Task Initialized = Initialize();
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "rn-audio-" + Guid.NewGuid())).FullName;

        private static Task Initialize()
        {
            FFmpegAacEncoder.FFmpegEncoderSetting = new FFmpegAt("/usr/bin/ffmpeg");
            return Encoders.Initialize();
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string PathOf(string name) => Path.Combine(_dir, name);

        [Theory]
        [InlineData(BitDepth.Bd8, WaveFormatEncoding.Pcm, 8)]
        [InlineData(BitDepth.BdFloat, WaveFormatEncoding.IeeeFloat, 32)]
        public async Task JoinsTwoWavsIntoOneWav(BitDepth depth, WaveFormatEncoding encoding, int bits)
        {
            await Initialized;
            var sources = new[]
            {
                AudioFiles.WriteTone(PathOf("a.wav"), 22050, 1, 0.5),
                AudioFiles.WriteTone(PathOf("b.wav"), 44100, 2, 0.25)
            };

            var dest = await Encoders.GetEncoder(Codec.Wav)(sources, PathOf("out.wav"), new WaveSetting { WaveBitDepth = depth });

            using var reader = new WaveFileReader(dest);
            Assert.Equal(encoding, reader.WaveFormat.Encoding);
            Assert.Equal(bits, reader.WaveFormat.BitsPerSample);
            Assert.Equal(22050, reader.WaveFormat.SampleRate);
            Assert.Equal(1, reader.WaveFormat.Channels);
            Assert.InRange(reader.TotalTime.TotalSeconds, 0.74, 0.76);
        }

        [Fact]
        public async Task ShortOrMissingSourcesArePaddedToATenthOfASecond()
        {
            await Initialized;
            var sources = new[] { PathOf("missing.wav"), AudioFiles.WriteTone(PathOf("short.wav"), 22050, 1, 0.02) };

            var dest = await Encoders.GetEncoder(Codec.Wav)(sources, PathOf("out.wav"), new WaveSetting { WaveBitDepth = BitDepth.Bd8 });

            using var reader = new WaveFileReader(dest);
            Assert.Equal(0.1, reader.TotalTime.TotalSeconds, 3);
        }

        [Fact]
        public async Task OnlyCodecsThatWorkHereAreRegistered()
        {
            await Initialized;

            var codecs = Encoders.CodecStatuses.Select(s => s.Codec).ToList();

            Assert.Contains(Codec.Wav, codecs);
            Assert.Contains(Codec.AacFFmpeg, codecs);
            // Media Foundation is missing here: its probes fail and their codecs are not handed out.
            Assert.Throws<ArgumentOutOfRangeException>(() => Encoders.GetEncoder(Codec.Mp3));
        }

        [Fact]
        public async Task EncodesWavToAacWithFFmpeg()
        {
            var wav = AudioFiles.WriteTone(PathOf("in.wav"), 44100, 2, 0.5);
            var ffmpeg = new FFmpegAt("/usr/bin/ffmpeg");

            var dest = await FFmpegAacEncoder.EncodeAac(wav, PathOf("out.m4a"), 128000, ffmpeg);

            var text = System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(dest));
            Assert.Contains("ftyp", text);
            Assert.Contains("mp4a", text);
        }

        [Fact]
        public async Task AMissingFFmpegIsNotSupportedAndAFailedEncodeThrows()
        {
            Assert.False(await FFmpegAacEncoder.IsSupported(new FFmpegAt(PathOf("no-ffmpeg"))));

            await Assert.ThrowsAsync<ProcessErrorException>(() => FFmpegAacEncoder.EncodeAac(PathOf("missing.wav"), PathOf("out.m4a"), 128000, new FFmpegAt("/usr/bin/ffmpeg")));

            Assert.False(File.Exists(PathOf("out.m4a")));
        }
    }
}
