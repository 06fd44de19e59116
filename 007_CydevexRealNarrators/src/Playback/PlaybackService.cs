/*
 * Plays one-off preview clips. Each test method snapshots the current narration settings from the
 * provider and may replace the voice in that copy. It then synthesizes audio through the voice
 * service and plays it to the end through a player built from the player setting. Two BusyNotifier
 * flags mark Hitachi and Ms previews separately, but all three methods share one cancellation
 * source, so only one preview of either engine can be in progress. CancelTestPlay signals that
 * shared source and Dispose calls it; a cancelled preview ends without an error and its
 * cancellation is logged at trace level.
 */
using System;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using NAudio.Wave;
using NLog;
using Reactive.Bindings.Notifiers;
using Cydevex.RealNarrators.Audio.Player;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Ms;

namespace Cydevex.RealNarrators.Playback
{
    public class PlaybackService : INotifyPropertyChanged, IDisposable
    {
        private readonly ILogger _logger;
        private readonly VoiceService _voiceService;
        private readonly PlayingSettingsProvider _playingSettingsProvider;
        private readonly IPlayerSetting _playerSetting;
        /// <summary>
        /// Non-null only while a preview is between its setup and its finally block. CancelTestPlay
        /// uses it as the cancel handle, and the three test methods use it as a guard against
        /// overlapping previews.
        /// </summary>
        private CancellationTokenSource _testCancellationTokenSource;

        public PlaybackService(VoiceService voiceService, PlayingSettingsProvider playingSettingsProvider,
            IPlayerSetting playerSetting, ILogger logger)
        {
            _logger = logger;
            _voiceService = voiceService;
            _playingSettingsProvider = playingSettingsProvider;
            _playerSetting = playerSetting;
            HitachiTestPlaying = new BusyNotifier();
            MsTestPlaying = new BusyNotifier();
        }


        /// <summary>
        /// Busy while a Hitachi text or symbol preview runs; both Hitachi methods check it, so a
        /// second request is ignored rather than queued.
        /// </summary>
        public BusyNotifier HitachiTestPlaying { get; }


        /// <summary>
        /// Busy while an Ms preview runs; it is separate from the Hitachi flag, so on its own it
        /// does not stop a Hitachi preview from starting.
        /// </summary>
        public BusyNotifier MsTestPlaying { get; }

        /// <summary>
        /// Speaks the text only when the voice is a HitachiVoice; any other voice, including null,
        /// returns without playing anything.
        /// </summary>
        public async Task TestPlayHitachi(string text, IVoice voice)
        {
            // A repeat call while a Hitachi preview is running returns at once and leaves the
            // running preview untouched.
            if (HitachiTestPlaying.IsBusy)
                return;

            // The disposable returned by ProcessStart keeps the flag busy until this using block
            // ends, including when an exception leaves it.
            using (HitachiTestPlaying.ProcessStart())
            {
                // This happens when an Ms preview holds the shared token source. The throw comes
                // before the try, so the finally does not clear the other preview's source, and
                // the using block still releases this flag.
                if (_testCancellationTokenSource != null)
                {
                    throw new InvalidOperationException();
                }

                try
                {
                    _testCancellationTokenSource = new CancellationTokenSource();

                    if (voice is HitachiVoice hitachiVoice)
                    {
                        var playingSettings = _playingSettingsProvider.Current();
                        // Returns a new copy of the snapshot with only the engine type and
                        // HitachiKind replaced, so the settings returned by Current are not
                        // changed.
                        playingSettings = playingSettings.OverrideHitachiSetting(hitachiVoice.EngineType, hitachiVoice.Kind);
                        // Lets a CancelTestPlay issued during setup skip synthesis entirely; the
                        // finally still clears the token source.
                        if (_testCancellationTokenSource.Token.IsCancellationRequested)
                        {
                            return;
                        }

                        var info = new AutoReadingInfo(new StringSegment(text), text, text);
                        var data = await _voiceService.Synth(info, playingSettings).ConfigureAwait(false);
                        // The nested usings dispose the player before the wave stream, so playback
                        // is torn down before its source stream is closed.
                        using (data.WaveStream)
                        {
                            using (var player = PlayerFactory.Create(_playerSetting))
                            {
                                // The same token is handed to both the source and the playback
                                // wait, so one Cancel reaches both.
                                var source = WavePlayerSource.VoicePlayerSource(data.WaveStream, _playerSetting.Latency(),
                                    _testCancellationTokenSource.Token);

                                player.Init(source);
                                // Because of ConfigureAwait(false), the rest of the method,
                                // including the finally, may run on a thread-pool thread instead
                                // of the caller's context.
                                await player.PlayTillEndSafe(false, _testCancellationTokenSource.Token).ConfigureAwait(false);
                            }
                        }
                    }
                    else
                        return;
                }
                catch (TaskCanceledException tce)
                {
                    // TaskCanceledException derives from OperationCanceledException, so it has to
                    // be caught first for both handlers to compile. Both handlers end the preview
                    // quietly with a trace entry.
                    _logger.Trace(tce);
                }
                catch (OperationCanceledException oce)
                {
                    _logger.Trace(oce);
                }
                finally
                {
                    // Clearing the source here, after success, cancellation or failure, is what
                    // lets the next preview of either engine start.
                    _testCancellationTokenSource = null;
                }
            }
        }


        /// <summary>
        /// Plays the reading of a single symbol with the current settings unchanged. It shares the
        /// Hitachi busy flag and the cross-engine guard with TestPlayHitachi.
        /// </summary>
        public async Task TestPlayHitachiSym(string sym)
        {
            if (HitachiTestPlaying.IsBusy)
                return;

            using (HitachiTestPlaying.ProcessStart())
            {
                if (_testCancellationTokenSource != null)
                {
                    throw new InvalidOperationException();
                }

                try
                {
                    _testCancellationTokenSource = new CancellationTokenSource();

                    
                        var playingSettings = _playingSettingsProvider.Current();
                        if (_testCancellationTokenSource.Token.IsCancellationRequested)
                        {
                            return;
                        }

                        // SynthSym takes the raw symbol instead of a reading info; playback and
                        // cleanup then follow the text preview exactly.
                        var data = await _voiceService.SynthSym(sym, playingSettings).ConfigureAwait(false);
                        using (data.WaveStream)
                        {
                            using (var player = PlayerFactory.Create(_playerSetting))
                            {
                                var source = WavePlayerSource.VoicePlayerSource(data.WaveStream, _playerSetting.Latency(),
                                    _testCancellationTokenSource.Token);

                                player.Init(source);
                                await player.PlayTillEndSafe(false, _testCancellationTokenSource.Token).ConfigureAwait(false);
                            }
                        }
                    
                }
                catch (TaskCanceledException tce)
                {
                    _logger.Trace(tce);
                }
                catch (OperationCanceledException oce)
                {
                    _logger.Trace(oce);
                }
                finally
                {
                    _testCancellationTokenSource = null;
                }
            }
        }


        /// <summary>
        /// Speaks the text with the current settings. When a voice is given, its engine type and
        /// DisplayName replace the Ms settings in the copy.
        /// </summary>
        public async Task TestPlayMs(string text, IVoice voice)
        {
            if (MsTestPlaying.IsBusy)
                return;


            using (MsTestPlaying.ProcessStart())
            {
                if (_testCancellationTokenSource != null)
                {
                    throw new InvalidOperationException();
                }

                try
                {
                    _testCancellationTokenSource = new CancellationTokenSource();

                    var playingSettings = _playingSettingsProvider.Current();
                    // Unlike the Hitachi preview, any IVoice is accepted here; a null voice
                    // previews whatever Ms voice is currently configured.
                    if (voice != null)
                        playingSettings = playingSettings.OverrideMsSetting(voice.EngineType, voice.DisplayName);
                    if (_testCancellationTokenSource.Token.IsCancellationRequested)
                    {
                        return;
                    }

                    var info = new AutoReadingInfo(new StringSegment(text), text, text);
                    var data = await _voiceService.Synth(info, playingSettings).ConfigureAwait(false);
                    using (data.WaveStream)
                    {
                        using (var player = PlayerFactory.Create(_playerSetting))
                        {
                            var source = WavePlayerSource.VoicePlayerSource(data.WaveStream, _playerSetting.Latency(),
                                _testCancellationTokenSource.Token);
                            player.Init(source);
                            
                            await player.PlayTillEndSafe(false, _testCancellationTokenSource.Token).ConfigureAwait(false);
                        }
                    }
                }
                catch (TaskCanceledException tce)
                {
                    _logger.Trace(tce);
                }
                catch (OperationCanceledException oce)
                {
                    _logger.Trace(oce);
                }
                finally
                {
                    _testCancellationTokenSource = null;
                }
            }
        }


        /// <summary>
        /// Does nothing when no preview is running, because the source is null outside a preview.
        /// </summary>
        public void CancelTestPlay()
        {
            _testCancellationTokenSource?.Cancel();
        }

        #region Notify Property Changed

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        

        #region IDisposable

        private readonly CompositeDisposable d = new CompositeDisposable();

        /// <summary>
        /// Cancels any running preview before the composite is disposed.
        /// </summary>
        public void Dispose()
        {
            CancelTestPlay();
            d.Dispose();
        }

        #endregion
    }
}
