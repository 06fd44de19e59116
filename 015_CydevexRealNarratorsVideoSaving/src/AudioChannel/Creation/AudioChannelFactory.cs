/*
 * Mixes up to three audio files (movie audio, narration and background music) into one track and
 * encodes it as MP3 or WMA in the working directory. Both create methods get their inputs from
 * GetSources. GetSources opens a reader for each file that exists and registers it in a
 * CompositeDisposable, so the readers stay open until encoding finishes. Narration and music are
 * resampled to the movie audio's format, so every mixer input has the same format.
 */
using System.Collections.Generic;
using System.IO;
using System.Reactive.Disposables;
using NAudio.Wave.SampleProviders;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.Extensions.IO;
using NAudio.Wave;

namespace Cydevex.RealNarrators.VideoSaving.AudioChannel.Creation
{
    public static class AudioChannelFactory
    {
        public static FileInfo CreateMp3(FileInfo movieAudio, FileInfo narration, FileInfo bgm, IEncodingSetting encodingSetting, DirectoryInfo workingDirectory)
        {
            using (var disposable = new CompositeDisposable())
            {
                // The mixer reads all sources in parallel, so the inputs must share the format
                // that GetSources resamples them to.
                var mixed = new MixingSampleProvider(GetSources(movieAudio, narration, bgm, disposable));
                var result = workingDirectory.GetNumberedFile("mat", ".mp3");
                // ToWaveProvider16 turns the mixer's float samples into 16-bit PCM for the
                // encoder, and Save must finish before the using block disposes the readers it
                // pulls from.
                Mp3Encoder.Save(mixed.ToWaveProvider16(), result.FullName, encodingSetting.Mp3BitRate);
                return result;
            }
        }
        public static FileInfo CreateWma(FileInfo movieAudio, FileInfo narration, FileInfo bgm, IEncodingSetting encodingSetting, DirectoryInfo workingDirectory)
        {
            using (var disposable = new CompositeDisposable())
            {
                var mixed = new MixingSampleProvider(GetSources(movieAudio, narration, bgm, disposable));
                var result = workingDirectory.GetNumberedFile("mat", ".wma");
                WmaEncoder.Save(mixed.ToWaveProvider16(), result.FullName, encodingSetting.WmaBitRate);
                return result;
            }
        }
        private static IEnumerable<ISampleProvider> GetSources(FileInfo movieAudio, FileInfo narration, FileInfo bgm, CompositeDisposable disposable)
        {
            var sources = new List<ISampleProvider>();
            // NAudio's default WaveFormat (44.1 kHz, 16-bit, stereo) is the resampling target only
            // when there is no movie audio file.
            WaveFormat format = new WaveFormat();
            if (movieAudio != null)
            {
                // Refresh reloads the cached file state, so a file written after this FileInfo was
                // created is seen as existing.
                movieAudio.Refresh();
                if (movieAudio.Exists)
                {
                    // Movie audio is not resampled; its format becomes the target for the other
                    // two sources.
                    var source = new MediaFoundationReader(movieAudio.FullName).AddTo(disposable).ToSampleProvider();
                    format = source.WaveFormat;
                    sources.Add(source);
                }
            }
            if (narration != null)
            {
                narration.Refresh();
                if (narration.Exists)
                {
                    // Both the reader and the resampler that wraps it are added to the disposable,
                    // so both are released when the create method returns.
                    var source = new MediaFoundationResampler(new MediaFoundationReader(narration.FullName).AddTo(disposable), format).AddTo(disposable).ToSampleProvider();
                    sources.Add(source);
                }
            }
            if (bgm != null)
            {
                bgm.Refresh();
                if (bgm.Exists)
                {
                    var source = new MediaFoundationResampler(new MediaFoundationReader(bgm.FullName).AddTo(disposable), format).AddTo(disposable).ToSampleProvider();
                    sources.Add(source);
                }
            }
            return sources;
        }
    }
}
