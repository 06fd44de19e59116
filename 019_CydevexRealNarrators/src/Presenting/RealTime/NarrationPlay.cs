/*
 * Plays narration readings one after another, synthesizing each with VoiceService and playing it
 * on a new player while raising ShowCaption with its caption text. Run first replays the preceding
 * readings through PlayingSettingsProvider.Update and any CaptionModeReadingInfo, so voice
 * settings and caption mode match the starting point. It then starts PlayAnimation and keeps its
 * task. The loop watches two tokens: its own TokenSource, whose cancellation throws, and the
 * parent token, whose cancellation stops the loop quietly between readings. SlideShowPlayer
 * exposes the current player only while a reading is playing.
 */
using NAudio.Wave;
using NLog;
using Cydevex.RealNarrators.Audio.Player;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.Voices;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.Presenting.RealTime
{
    internal class NarrationPlay
    {
        private readonly VoiceService _voiceService;
        private readonly PlayingSettingsProvider _playingSettingsProvider;
        private readonly ICaptionSettings _captionSettings;
        private readonly IPlayerSetting _playerSetting;
        private readonly CancellationToken _parentToken;
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public NarrationPlay(
            VoiceService voiceService,
            PlayingSettingsProvider playingSettingsProvider,
            ICaptionSettings captionSettings,
            IPlayerSetting playerSetting,
            CancellationToken parentToken)
        {
            _voiceService = voiceService;
            _playingSettingsProvider = playingSettingsProvider;
            _captionSettings = captionSettings;
            _playerSetting = playerSetting;
            _parentToken = parentToken;

            // Owned by this instance and separate from the parent token, so this narration can be
            // cancelled without cancelling the caller's token.
            TokenSource = new CancellationTokenSource();
        }

        public event EventHandler<string> ShowCaption;

        public CancellationTokenSource TokenSource { get; }

        public IWavePlayer SlideShowPlayer { get; private set; }

        public Task Task { get; private set; }

        /// <summary>
        /// Caption mode for the next reading; it starts from the caption settings and each
        /// CaptionModeReadingInfo switches it.
        /// </summary>
        private bool OnCaption { get; set; }

        public Task Run(
            IEnumerable<IReadingInfo> narration,
            IEnumerable<IReadingInfo> previouReadingInfos,
            KnownLanguage language,
            bool initialPauseState)
        {
            var settings = _playingSettingsProvider.Current(language);

            OnCaption = _captionSettings.ShowCaption;
            if (previouReadingInfos != null)
            {
                foreach (var info in previouReadingInfos)
                {
                    // Earlier readings are applied in order, so the last setting change before the
                    // narration is the one in force.
                    settings = _playingSettingsProvider.Update(settings, info);

                    if (info is CaptionModeReadingInfo c)
                    {
                        OnCaption = c.ShowCaption;
                    }
                }
            }

            Task = PlayAnimation(narration, settings, initialPauseState, TokenSource.Token);
            return Task;
        }

        protected virtual void OnShowCaption(string e)
        {
            ShowCaption?.Invoke(this, e);
        }

        private async Task PlayAnimation(IEnumerable<IReadingInfo> narration, IVoiceSettings settings, bool initialPauseState, CancellationToken token)
        {
            foreach (var info in narration)
            {
                // Parent cancellation ends the loop without an exception, while cancelling the own
                // token below throws OperationCanceledException, which cancels the returned task.
                if (_parentToken.IsCancellationRequested)
                {
                    return;
                }

                if (token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                }

                _logger.Trace("Showing " + info.Show);
                if (OnCaption)
                {
                    OnShowCaption(info.Show.Trim());
                }
                else
                {
                    OnShowCaption(null);
                }

                try
                {
                    // The wave source receives the linked token, so cancellation from either token
                    // reaches it; PlayTillEnd is given only this instance's token.
                    using (var conbinedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token, _parentToken))
                    {
                        _logger.Trace("Playing " + info.Read);
                        var synthesized = await _voiceService.Synth(info, settings).ConfigureAwait(false);
                        using (var _ = synthesized.WaveStream)
                        using (var player = PlayerFactory.Create(_playerSetting))
                        {
                            var source = WavePlayerSource.VoicePlayerSource(synthesized.WaveStream, _playerSetting.Latency(), conbinedTokenSource.Token);

                            SlideShowPlayer = player;
                            SlideShowPlayer.Init(source);

                            await SlideShowPlayer.PlayTillEnd(initialPauseState, token).ConfigureAwait(false);
                            // Only the first reading uses the initial pause state; every later
                            // reading starts unpaused.
                            initialPauseState = false;
                            // Throws if either token was cancelled during playback, so the loop
                            // ends before the next reading.
                            conbinedTokenSource.Token.ThrowIfCancellationRequested();
                        }
                    }
                }
                finally
                {
                    // Runs even when synthesis or playback throws, so the reading's setting change
                    // and caption mode are still applied, and SlideShowPlayer is cleared after its
                    // player has been disposed.
                    _logger.Trace($"Applying {info.Original}");
                    settings = _playingSettingsProvider.Update(settings, info);
                    if (info is CaptionModeReadingInfo c)
                    {
                        OnCaption = c.ShowCaption;
                    }

                    SlideShowPlayer = null;
                }
            }
        }
    }
}
