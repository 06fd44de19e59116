/*
 * Plays a sequence of narration items one after another. Each item's caption text is raised
 * through ShowCaption, its reading is synthesized by VoiceService, and the audio plays through a
 * player from the factory until it ends. Voice settings come from PlayingSettingsProvider and are
 * updated after every item, so changes an item carries apply to the items after it. Between items,
 * playback stops when either the parent token or the own TokenSource is canceled. Both tokens are
 * also passed, linked, to each item's audio source.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.Audio.Player;
using Cydevex.RealNarrators.Audio.Player.Source;
using Cydevex.RealNarrators.Edit;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.Voices;

namespace Cydevex.RealNarrators.Works.SlideShow.RealTime
{
    internal class NarrationPlay
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        private readonly VoiceService _voiceService;
        private readonly PlayingSettingsProvider _playingSettingsProvider;
        private readonly ISoundPlayerFactory _soundPlayerFactory;
        private readonly CopiedCaptionSettings _captionSettings;
        private readonly CancellationToken _parentToken;

        public NarrationPlay(VoiceService voiceService, PlayingSettingsProvider playingSettingsProvider, ISoundPlayerFactory soundPlayerFactory, CopiedCaptionSettings captionSettings, CancellationToken parentToken)
        {
            _voiceService = voiceService;
            _playingSettingsProvider = playingSettingsProvider;
            _soundPlayerFactory = soundPlayerFactory;
            _captionSettings = captionSettings;
            _parentToken = parentToken;
            // This is a cancel source separate from the parent token; canceling either one stops
            // the run before its next item.
            TokenSource = new CancellationTokenSource();
        }

        public event EventHandler<string>? ShowCaption;

        public CancellationTokenSource TokenSource { get; }
        /// <summary>
        /// Holds a player only while an item is playing; the finally block resets it to null after
        /// each item.
        /// </summary>
        public ISoundPlayer? SlideShowPlayer { get; private set; }

        public Task? Task { get; private set; }

        /// <summary>
        /// Before playing, settings for the language are updated by replaying each earlier reading
        /// info through the provider, so changes made before this narration still hold. The task is
        /// both stored in Task and returned.
        /// </summary>
        public Task Run(IEnumerable<IReadingInfo> narration, IEnumerable<IReadingInfo>? previouReadingInfos, KnownLanguage language,  bool initialPauseState)
        {
            var settings = _playingSettingsProvider.Current(language);
            if (previouReadingInfos != null)
            {
                foreach (var rt in previouReadingInfos)
                {
                    _playingSettingsProvider.Update(settings, rt);
                }
            }
            

            Task = PlayAnimation(narration, settings, initialPauseState, TokenSource.Token);
            return Task;
        }

        protected virtual void OnShowCaption(string? e)
        {
            ShowCaption?.Invoke(this, e);
        }

        private async Task PlayAnimation(IEnumerable<IReadingInfo> narration, Voices.IVoiceSettings settings, bool initialPauseState, CancellationToken token)
        {
            foreach (var readingInfo in narration)
            {
                if (_parentToken.IsCancellationRequested) return;
                if (token.IsCancellationRequested) return;

                _logger.Trace("Showing " + readingInfo.Show);

                if(_captionSettings.ShowCaption)
                {
                    OnShowCaption(readingInfo.Show.Trim());
                }
                else
                {
                    OnShowCaption(null);
                }

                try
                {
                    // The linked source lets the audio source see a cancel from either token, and
                    // it is disposed when this item finishes.
                    using var conbinedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token, _parentToken);
                    _logger.Trace("Playing " + readingInfo.Read);
                    var synthed = await _voiceService.Synth(readingInfo, settings).ConfigureAwait(false);
                    using (synthed.WaveStream)
                    using (var src = new VociePlayerSource(synthed.WaveStream, conbinedTokenSource.Token))
                    using (SlideShowPlayer = _soundPlayerFactory.Create(src))
                    {
                        await Play(SlideShowPlayer, initialPauseState).ConfigureAwait(false);
                        // Only the first item can start paused; every later item starts playing.
                        initialPauseState = false;
                    }
                }
                finally
                {
                    // This runs even when synthesis or playback throws, so settings and caption
                    // mode still take this item's changes before the exception leaves the loop.
                    _logger.Trace($"Applying {readingInfo.Original}");
                    _playingSettingsProvider.Update(settings, readingInfo);
                    if(readingInfo is CaptionModeReadingInfo cri)
                    {
                        // A caption-mode item decides whether captions show for the items that
                        // follow it.
                        _captionSettings.ShowCaption = cri.ShowCaption;
                    }
                    SlideShowPlayer = null;
                }
            }
        }

        /// <summary>
        /// Starts the player, pauses it at once if asked, and waits for it to end. Cancellations
        /// are logged as info and other exceptions as errors, and all of them are rethrown.
        /// </summary>
        private async Task Play(ISoundPlayer player, bool pause = false)
        {
            try
            {
                _logger.Trace("Voice Play Start");
                player.Play();
                if (pause)
                {
                    player.Pause();
                }

                await player.Wait().ConfigureAwait(false);
                _logger.Trace("Voice Play End");
            }
            catch(TaskCanceledException e)
            {
                _logger.Info(e);
                throw;
            }
            catch (OperationCanceledException e)
            {
                _logger.Info(e);
                throw;
            }
            catch (Exception e)
            {
                _logger.Error(e);
                throw;
            }
        }
    }
}
