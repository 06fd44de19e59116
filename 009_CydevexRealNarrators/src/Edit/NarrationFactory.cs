/*
 * Turns lists of reading infos into one merged wave file per call, and keeps a running voice
 * setting. The setting is taken once in the constructor from PlayingSettingsProvider.Current for
 * the language. It is then changed by both Update and RecordMulti, so the order in which slides
 * and segments are processed decides the voice used later. Temporary and merged wave files are
 * numbered files in the auto-delete directory, and they last only as long as it does.
 */
using NLog;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.Audio.Merging;
using Cydevex.RealNarrators.Audio.Playback;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.Voices.Playback;
using Cydevex.RealNarrators.Voices;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.RealNarrators.Audio.Encoding;

namespace Cydevex.RealNarrators.Edit
{
    internal class NarrationFactory
    {
        private readonly VoiceService _voiceService;
        private readonly PlayingSettingsProvider _playingSettingsProvider;
        private readonly EncodingService _encodingService;
        private readonly KnownLanguage _language;
        private readonly AutoDeleteDirectory _autoDeleteDirectory;
        private readonly ILogger _logger;
        /// <summary>
        /// A single mutable setting object shared by every call on this factory. It is passed to
        /// each synthesis and updated in place.
        /// </summary>
        private readonly IVoiceSettings _setting;

        public NarrationFactory(
            VoiceService voiceService,
            PlayingSettingsProvider playingSettingsProvider,
            EncodingService encodingService,
            KnownLanguage language,
            AutoDeleteDirectory autoDeleteDirectory)
        {
            _voiceService = voiceService;
            _playingSettingsProvider = playingSettingsProvider;
            _encodingService = encodingService;
            _language = language;
            _autoDeleteDirectory = autoDeleteDirectory;
            _setting = _playingSettingsProvider.Current(_language);
            _logger = LogManager.GetCurrentClassLogger();
        }


        /// <summary>
        /// Returns null for null or empty input, or when every synthesized segment had zero length.
        /// Otherwise it returns a Narration whose sound file is the merge of the non-empty segments
        /// in input order. The token is checked before synthesis and also passed to the merge.
        /// </summary>
        public async Task<Narration> Record(
            IReadOnlyList<IReadingInfo> rinfos,
            CancellationToken token)
        {
            if (rinfos == null)
            {
                _logger.Debug("rinfos == null");
                return null;
            }
            if (rinfos.IsEmpty())
            {
                _logger.Debug("rinfos.IsEmpty()");
                return null;
            }

            token.ThrowIfCancellationRequested();
            IReadOnlyList<string> waves = await RecordMulti(rinfos, token).ConfigureAwait(false);
            if (waves.IsEmpty())
            {
                _logger.Debug($"waves.IsEmpty() == true.");
                return null;
            }

            var merged = _autoDeleteDirectory.DirectoryInfo.GetNumberedFile("narration", ".wav");
            _logger.Debug($"Merging wave files to {merged}.\r\nfiles={waves.ToLines()}");
            string narration = MergingWaveFileWriter.Merge(merged.FullName, waves, token);

            return new Narration
            {
                NarratorSoundFile = narration,
            };
        }

        /// <summary>
        /// Applies each reading info to the shared setting without synthesizing audio. EmbedService
        /// uses this for notes on slides outside the range.
        /// </summary>
        public void Update(IReadOnlyList<IReadingInfo> rinfos)
        {
            foreach (var rinfo in rinfos)
            {
                _logger.Debug($"Update settings with {rinfo}.");
                _playingSettingsProvider.Update(_setting, rinfo);
            }
        }

        /// <summary>
        /// Synthesizes each info with the current setting, then updates the setting from that info,
        /// so a change carried by info n first affects info n+1. Zero-length streams are disposed
        /// and skipped. For example, three infos with one empty result yield two paths.
        /// </summary>
        private async Task<IReadOnlyList<string>> RecordMulti(IReadOnlyList<IReadingInfo> rinfos, CancellationToken token)
        {
            List<string> ret = new List<string>();
            foreach (var info in rinfos)
            {
                token.ThrowIfCancellationRequested();
                var path = _autoDeleteDirectory.DirectoryInfo.GetNumberedFile("temp", ".wav");
                SynthesizedData data = await _voiceService.Synth(info, _setting).ConfigureAwait(false);

                if (data.WaveStream.Length > 0)
                {
                    _logger.Trace($"TempData audio saved. Path = {path}, Wave Length = {data.WaveStream.Length}");
                    VoiceService.Dump(data, path.FullName);
                    ret.Add(path.FullName);
                }
                else
                {
                    data.WaveStream.Dispose();
                }

                // This update must follow the Synth call: doing it earlier would apply an info's
                // own setting change to itself.
                _logger.Debug($"Update settings with {info}.");
                _playingSettingsProvider.Update(_setting, info);
            }

            return ret;
        }
    }
}
