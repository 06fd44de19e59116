/*
 * Creates sound players that play an IPlayerSource on an NAudio output built from the player
 * settings and device. Each Create call builds a new SoundPlayer, which owns its own IWavePlayer
 * and initialises it with the source's wave provider. Pause, Resume and Stop act only in the
 * matching playback state, so calling them in the wrong state does nothing. Wait lets a caller
 * await the player's PlaybackStopped event.
 */
using System;
using System.Threading.Tasks;

using NAudio.Wave;

using NLog;

using Cydevex.RealNarrators.Audio.Player;
using Cydevex.RealNarrators.Audio.Player.Source;

using Unity;

namespace Cydevex.RealNarrators.Audio.Player
{
    public class SoundPlayerFactory : ISoundPlayerFactory
    {
        readonly IPlayerSetting _setting;
        readonly PlayerDevice _playerDevice;
        readonly ILogger _logger;

        [InjectionConstructor]
        public SoundPlayerFactory(IPlayerSetting setting, PlayerDevice playerDevice, ILogger logger)
        {
            _setting = setting;
            _playerDevice = playerDevice;
            _logger = logger;
        }

        /// <summary>
        /// Every call returns a new player. Disposing it disposes only its IWavePlayer, not the
        /// source.
        /// </summary>
        public ISoundPlayer Create(IPlayerSource source) => new SoundPlayer(source, _setting, _playerDevice, _logger);
    }

    class SoundPlayer : ISoundPlayer
    {
        readonly IPlayerSetting _setting;
        readonly PlayerFactory _playerFactory;
        readonly IWavePlayer _player;
        readonly ILogger _logger;

        public SoundPlayer(IPlayerSource source, IPlayerSetting setting, PlayerDevice playerDevice, ILogger logger)
        {
            _setting = setting;
            _logger = logger;

            _playerFactory = new PlayerFactory(playerDevice);
            // The output is created and initialised with the source's wave provider before any
            // Play call.
            _player = _playerFactory.Create(_setting);
            Source = source;

            _player.Init(source.WaveProvider);
        }

        public void Dispose() => _player.Dispose();

        public bool IsPlaying => (_player?.PlaybackState ?? PlaybackState.Stopped) == PlaybackState.Playing;

        public IPlayerSource Source { get; }

        public void Play()
        {
            _player.Play();
        }

        public void Pause()
        {
            if (_player.PlaybackState == PlaybackState.Playing)
                _player.Pause();
        }

        public void Resume()
        {
            if (_player.PlaybackState == PlaybackState.Paused)
                _player.Play();
        }

        public void Stop()
        {
            // Stop is skipped when already stopped, so repeated calls are harmless.
            if (_player.PlaybackState != PlaybackState.Stopped)
                _player.Stop();
        }

        /// <summary>
        /// Returns at once if already stopped. Otherwise it completes when PlaybackStopped fires.
        /// </summary>
        public async Task Wait()
        {
            if (_player.PlaybackState == PlaybackState.Stopped)
                return;

            var src = new TaskCompletionSource<bool>();
            EventHandler<StoppedEventArgs> handler = (sender, args) => src.TrySetResult(true);
            _player.PlaybackStopped += handler;
            try
            {
                // Checked again after subscribing, because playback may have stopped between the
                // first check and the subscription. That stop event would have been missed, and
                // the await would never finish.
                if (_player.PlaybackState == PlaybackState.Stopped)
                    return;
                await src.Task.ConfigureAwait(false);
            }
            finally
            {
                // Unsubscribing keeps repeated Wait calls from piling up handlers on the player.
                _player.PlaybackStopped -= handler;
            }
        }
    }
}
