/*
 * Plays (part of) a slide note in the note editor: the text is split into readings, each reading
 * is synthesised with the voice settings the text before it leaves, and played to the end; the
 * reading being played is reported as a range of the whole note. One playback at a time;
 * CancelNotePlay stops it.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.RealNarrators.Audio.Player;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.Voices;
using NLog;
using Reactive.Bindings;

namespace Cydevex.RealNarrators.Edit
{
    public class NotePlaybackService
    {
        private readonly ITextSplitter _textSplitter;
        private readonly VoiceService _voiceService;
        private readonly PlayingSettingsProvider _playingSettingsProvider;
        private readonly IPlayerSetting _playerSetting;
        private readonly ILogger _logger;
        private readonly ReactivePropertySlim<bool> _notePlaying = new ReactivePropertySlim<bool>();
        private readonly ReactivePropertySlim<StringSegment> _readingPosition = new ReactivePropertySlim<StringSegment>();
        private CancellationTokenSource _cancellation;

        public NotePlaybackService(ITextSplitter textSplitter, VoiceService voiceService, PlayingSettingsProvider playingSettingsProvider, IPlayerSetting playerSetting, ILogger logger)
        {
            _textSplitter = textSplitter;
            _voiceService = voiceService;
            _playingSettingsProvider = playingSettingsProvider;
            _playerSetting = playerSetting;
            _logger = logger;
        }

        public IObservable<bool> NotePlaying => _notePlaying;

        /// <summary>The reading being played, as a range of the whole note.</summary>
        public IObservable<StringSegment> ReadingPosition => _readingPosition;

        /// <summary>Plays the part of the note; the tags before it set the voice.</summary>
        public async Task PlayNote(StringSegment part, KnownLanguage language)
        {
            if (_notePlaying.Value) return;
            _notePlaying.Value = true;
            _cancellation = new CancellationTokenSource();
            var token = _cancellation.Token;
            try
            {
                var settings = _playingSettingsProvider.Current(language, part.Text.Substring(0, part.Start));
                var split = await _textSplitter.Split(part.ToString(), token).ConfigureAwait(false);
                var readings = split.MainSequence.SelectMany(x => x.ReadingInfos)
                    .Concat(split.SubSequence.SelectMany(x => x.ReadingInfos))
                    .OrderBy(x => x.Original.Start);
                foreach (var reading in readings)
                {
                    token.ThrowIfCancellationRequested();
                    _readingPosition.Value = new StringSegment(part.Text, part.Start + reading.Original.Start, reading.Original.Length);
                    var data = await _voiceService.Synth(reading, settings).ConfigureAwait(false);
                    settings = _playingSettingsProvider.Update(settings, reading);
                    using (data.WaveStream)
                    {
                        if (data.WaveStream.Length == 0) continue;
                        using (var player = PlayerFactory.Create(_playerSetting))
                        {
                            player.Init(WavePlayerSource.VoicePlayerSource(data.WaveStream, _playerSetting.Latency(), token));
                            await player.PlayTillEndSafe(false, token).ConfigureAwait(false);
                        }
                    }
                }
            }
            catch (OperationCanceledException e)
            {
                _logger.Trace(e);
            }
            finally
            {
                _readingPosition.Value = null;
                _cancellation = null;
                _notePlaying.Value = false;
            }
        }

        public void CancelNotePlay()
        {
            _cancellation?.Cancel();
        }
    }
}
