/*
 * Turns note text into temporary WAV files while carrying voice settings from one spoken segment
 * to the next. Record splits the note with ITextSplitter and walks each MainSequence item's
 * ReadingInfos in order. It synthesizes each segment with the current settings and writes the
 * audio to a numbered file in the auto-delete directory. It then updates the settings with that
 * segment, so the next segment starts from the result. UpdateSettings walks the same sequence
 * without synthesis and returns only the settings the note would leave behind. Cancellation is
 * checked before each segment.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Cydevex.RealNarrators.AudioSaving;
using Cydevex.RealNarrators.Extensions.IO;

namespace Cydevex.RealNarrators.Edit
{
    using System.IO;
    using System.Threading;
    using NLog;
    using NAudio.Wave;
    using Cydevex.RealNarrators.Extensions;
    using Cydevex.RealNarrators.Files;
    using Cydevex.RealNarrators.Voices;
    using Cydevex.RealNarrators.Playback;
    using Cydevex.RealNarrators.TextProcessing;

    internal class AudioSaveTempRecorder
    {
        private readonly VoiceService _voiceService;
        private readonly ITextSplitter _textSplitter;
        private readonly PlayingSettingsProvider _playingSettingsProvider;
        private readonly AutoDeleteDirectory _autoDeleteDirectory;
        private readonly ILogger _logger;

        public AudioSaveTempRecorder(VoiceService voiceService, ITextSplitter textSplitter, PlayingSettingsProvider playingSettingsProvider, AutoDeleteDirectory autoDeleteDirectory)
        {
            _logger = LogManager.GetCurrentClassLogger();
            _voiceService = voiceService;
            _textSplitter = textSplitter;
            _playingSettingsProvider = playingSettingsProvider;
            _autoDeleteDirectory = autoDeleteDirectory;
        }

        /// <summary>
        /// Returns the WAV paths in reading order together with the settings left after the last
        /// segment, so a caller can pass those settings on to the next note.
        /// </summary>
        public async Task<(IList<string>, IVoiceSettings)> Record(string note, IVoiceSettings voiceSettings, CancellationToken token)
        {
            var ret = new List<string>();

            var splitResult = await _textSplitter.Split(note, token).ConfigureAwait(false);
            foreach (var animationSplitItem in splitResult.MainSequence)
            {
                foreach (var info in animationSplitItem.ReadingInfos)
                {
                    token.ThrowIfCancellationRequested();

                    var tempPath = _autoDeleteDirectory.DirectoryInfo.GetNumberedFile("temp", ".wav");

                    // Synthesis uses the settings as they stood before this segment; the update on
                    // the next line affects only later segments.
                    var data = await _voiceService.Synth(info, voiceSettings).ConfigureAwait(false);
                    voiceSettings = _playingSettingsProvider.Update(voiceSettings, info);

                    // The using block disposes the stream even when cancellation throws before the
                    // write, in which case no file is written and no path is added.
                    using (data.WaveStream)
                    {
                        token.ThrowIfCancellationRequested();

                        WaveFileWriter.CreateWaveFile(tempPath.FullName, data.WaveStream);

                        _logger.Trace($"TextSplitterTempData audio saved. Path : {tempPath}");
                    }

                    // A path is added only after its WAV file has been written.
                    ret.Add(tempPath.FullName);
                }
            }

            return (ret, voiceSettings);
        }

        public async Task<IVoiceSettings> UpdateSettings(string note, IVoiceSettings setting, CancellationToken token)
        {
            // A blank or null note returns the settings unchanged without calling the splitter.
            if (note.IsNullOrWhiteSpace())
            {
                return setting;
            }

            var splitResult = await _textSplitter.Split(note, token).ConfigureAwait(false);
            foreach (var animationSplitItem in splitResult.MainSequence)
            {
                token.ThrowIfCancellationRequested();

                foreach (var info in animationSplitItem.ReadingInfos)
                {
                    token.ThrowIfCancellationRequested();

                    // This applies the same per-segment updates as Record, in the same order, so
                    // the settings match those Record would return without any audio being
                    // produced.
                    setting = _playingSettingsProvider.Update(setting, info);
                }
            }

            return setting;
        }
    }
}
