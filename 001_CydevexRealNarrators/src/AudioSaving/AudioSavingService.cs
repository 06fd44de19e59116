/*
 * The audio save: each slide's note is split and synthesised into temporary WAVs
 * (AudioSaveTempRecorder) and those are encoded with the encoder settings (014 Encoders), into one
 * file for a whole file or a slide range, or one file per slide into a folder. Slides outside the
 * range are not spoken, but their voice tags still carry on to the following slides.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.Edit;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.Voices;

namespace Cydevex.RealNarrators.AudioSaving
{
    public class AudioSavingService
    {
        private readonly VoiceService _voiceService;
        private readonly ITextSplitter _textSplitter;
        private readonly PlayingSettingsProvider _playingSettingsProvider;
        private readonly IEncodingSetting _encodingSetting;
        private readonly ILogger _logger;

        public AudioSavingService(VoiceService voiceService, ITextSplitter textSplitter, PlayingSettingsProvider playingSettingsProvider, IEncodingSetting encodingSetting, ILogger logger)
        {
            _voiceService = voiceService;
            _textSplitter = textSplitter;
            _playingSettingsProvider = playingSettingsProvider;
            _encodingSetting = encodingSetting;
            _logger = logger;
        }

        /// <summary>
        /// Builds a range that covers every slide of request.Source, so a whole-file save takes the
        /// same path as a range save.
        /// </summary>
        public Task<AudioSaveResult> SaveAudio(AudioSave request, IProgress<ProgressData> progress, CancellationToken token)
        {
            return Run(() => SaveRange(RnSlideRange.All(request.Source), request.Destination, progress, token));
        }

        public Task<AudioSaveResult> SaveAudioRange(AudioSaveRange request, IProgress<ProgressData> progress, CancellationToken token)
        {
            return Run(() => SaveRange(request.Source, request.Destination, progress, token));
        }

        public Task<AudioSaveResult> SaveAudioPerSlide(AudioSavePerSlide request, IProgress<ProgressData> progress, CancellationToken token)
        {
            return Run(() => SavePerSlide(request.Source, request.Destination, progress, token));
        }

        /// <summary>
        /// Turns the outcome into a result instead of an exception. Completion gives Ok. An
        /// OperationCanceledException, from the token checks or from a called method, gives Cancel
        /// and is logged at debug level. Any other exception gives Error and is logged as an error.
        /// The cancellation catch has to stay first, or cancellations would be reported as errors.
        /// </summary>
        private async Task<AudioSaveResult> Run(Func<Task> save)
        {
            try
            {
                await save().ConfigureAwait(false);
                return AudioSaveResult.Ok;
            }
            catch (OperationCanceledException e)
            {
                _logger.Debug(e);
                return AudioSaveResult.Cancel;
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return AudioSaveResult.Error;
            }
        }

        /// <summary>
        /// Walks every slide of the file in order, not only those in the range, so the settings
        /// carried from note to note are correct when the range begins. The temporary WAV paths are
        /// collected in slide order and encoded once into the destination.
        /// </summary>
        private async Task SaveRange(RnSlideRange range, FileInfo destination, IProgress<ProgressData> progress, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            // The temporary directory is derived from the destination path. The encoder is awaited
            // inside this block, so the recorded WAVs still exist while it reads them; the
            // directory is disposed when the block ends, also on cancellation or failure.
            using (var temp = new AutoDeleteDirectory(DirectoryService.TempDirectory.CreateDirectoryFor(destination.FullName, true)))
            {
                var recorder = new AudioSaveTempRecorder(_voiceService, _textSplitter, _playingSettingsProvider, temp);
                // Starting settings for the file's language. Each Record or UpdateSettings call
                // returns the settings in force after that note, and these are handed to the next
                // slide.
                var settings = _playingSettingsProvider.Current(range.RnFile.Language);
                var waves = new List<string>();
                var slideIds = range.SlideIds;
                foreach (var slide in range.RnFile.RnSlides)
                {
                    token.ThrowIfCancellationRequested();
                    // Example: a range of slides 3 and 4 in a five-slide file. Slides 1 and 2 only
                    // update the settings, 3 and 4 are recorded, and 5 is still passed through
                    // UpdateSettings.
                    if (slideIds.Contains(slide.SlideId))
                    {
                        progress.Report(0d, $"スライド{slide.SlideNumber}の音声合成");
                        // A missing note is recorded as empty text.
                        var (recorded, next) = await recorder.Record(slide.Note ?? "", settings, token).ConfigureAwait(false);
                        waves.AddRange(recorded);
                        settings = next;
                    }
                    else
                    {
                        settings = await recorder.UpdateSettings(slide.Note, settings, token).ConfigureAwait(false);
                    }
                }
                // Last cancellation check: the encoder call below is not given the token, so once
                // encoding starts it is not cancelled here.
                token.ThrowIfCancellationRequested();
                progress.Report(0d, "エンコード");
                // GetEncoder returns a function chosen by codec, called with the WAV paths, the
                // output path and the encoding setting.
                await Encoders.GetEncoder(_encodingSetting.Codec)(waves, destination.FullName, _encodingSetting).ConfigureAwait(false);
                _logger.Debug($"Audio saved to {destination.FullName}");
            }
        }

        /// <summary>
        /// Records every slide and encodes each one at once into its own file in the destination
        /// folder. Settings still carry from one slide's note to the next. Progress is always
        /// reported with the value 0.
        /// </summary>
        private async Task SavePerSlide(RnFile file, DirectoryInfo destination, IProgress<ProgressData> progress, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            // Here the temporary directory is keyed by the source file's path, since the
            // destination is a folder.
            using (var temp = new AutoDeleteDirectory(DirectoryService.TempDirectory.CreateDirectoryFor(file.FullPath, true)))
            {
                var recorder = new AudioSaveTempRecorder(_voiceService, _textSplitter, _playingSettingsProvider, temp);
                var settings = _playingSettingsProvider.Current(file.Language);
                var name = Path.GetFileNameWithoutExtension(file.Name);
                foreach (var slide in file.RnSlides)
                {
                    token.ThrowIfCancellationRequested();
                    progress.Report(0d, $"スライド{slide.SlideNumber}の音声合成");
                    var (recorded, next) = await recorder.Record(slide.Note ?? "", settings, token).ConfigureAwait(false);
                    settings = next;
                    // For a source named Deck.pptx, slide 7 gives Deck_007 followed by the codec's
                    // extension. The 000 format pads to at least three digits, so slide 1000 gives
                    // Deck_1000.
                    var dest = Path.Combine(destination.FullName, $"{name}_{slide.SlideNumber:000}{_encodingSetting.Codec.GetExtension()}");
                    await Encoders.GetEncoder(_encodingSetting.Codec)(recorded, dest, _encodingSetting).ConfigureAwait(false);
                    _logger.Debug($"Audio saved to {dest}");
                }
            }
        }
    }
}
