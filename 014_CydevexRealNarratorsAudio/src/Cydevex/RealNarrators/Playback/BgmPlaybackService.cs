/*
 * Plays one background music file at a time through LoopWaveProvider and lets its volume change
 * during playback. Play holds a semaphore for the whole playback and keeps the current player,
 * volume stage and cancellation source in properties. Stop and the Volume subscription act on
 * those properties while Play waits. However Play ends, the properties are cleared and a Playing
 * change is raised.
 */
using System;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using Cydevex.RealNarrators.Audio.Player;
using Cydevex.RealNarrators.Audio.Wave;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;

namespace Cydevex.RealNarrators.Playback
{
    public class BgmPlaybackService : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Allows one Play at a time; a second Play waits until the first returns, which needs a
        /// Stop.
        /// </summary>
        private readonly SemaphoreSlim _thislock;
        private readonly ILogger _logger;
        /// <summary>
        /// Owns the Volume property and its subscription; both are released in Dispose.
        /// </summary>
        private readonly CompositeDisposable d = new CompositeDisposable();

        public BgmPlaybackService()
        {
            _thislock = new SemaphoreSlim(1, 1);
            _logger = LogManager.GetCurrentClassLogger();

            // Starts at 0.5; later changes reach the live SampleChannel through OnVolumeChanged.
            Volume = new ReactivePropertySlim<float>(0.5f).AddTo(d);
            Volume.Subscribe(OnVolumeChanged).AddTo(d);
        }

        /// <summary>
        /// Follows TokenSource, which exists only from the start of Play's using block until its
        /// finally block.
        /// </summary>
        public bool Playing => TokenSource != null;
        public ReactivePropertySlim<float> Volume { get; }

        private CancellationTokenSource TokenSource { get; set; }
        private SampleChannel VolumeChanger { get; set; }
        private IWavePlayer Player { get; set; }

        /// <summary>
        /// The volume argument sets the SampleChannel's starting level, and Volume.Value is not
        /// read here; changes to Volume made during playback still take effect.
        /// </summary>
        public async Task Play(string file, float volume, IPlayerSetting setting)
        {
            await _thislock.WaitAsync();
            try
            {
                using (TokenSource = new CancellationTokenSource())
                {
                    using (var reader = new MediaFoundationReader(file))
                        using (Player = PlayerFactory.Create(setting))
                        {
                            // Builds a chain from the file reader to LoopWaveProvider, which is
                            // tied to the token, and then to SampleChannel, whose Volume is what
                            // OnVolumeChanged adjusts.
                            VolumeChanger = reader
                                .Pipe(r =>
                                    new LoopWaveProvider(r, TokenSource.Token))
                                .Pipe(l => new SampleChannel(l)
                                {
                                    Volume = volume
                                });

                            // SampleChannel produces float samples, and the player receives a
                            // 16-bit conversion of them.
                            Player.Init(VolumeChanger.ToWaveProvider16());
                            OnPropertyChanged(nameof(Playing));
                            // Because of ConfigureAwait(false), the finally block and its
                            // PropertyChanged event may run on a different thread from the caller.
                            await Player.PlayTillEndSafe(false, TokenSource.Token).ConfigureAwait(false);
                            return;
                        }
                }

            }
            finally
            {
                // Runs after the using blocks have disposed the player, the reader and the token
                // source. Releasing the semaphore last lets a waiting Play start only once the
                // state is cleared.
                Player = null;
                VolumeChanger = null;
                TokenSource = null;
                OnPropertyChanged(nameof(Playing));
                _thislock.Release();
            }
        }

        /// <summary>
        /// Stops the player and cancels the token in separate try blocks, so a failure in one is
        /// logged and the other still runs. The returned task is already complete and does not wait
        /// for Play to return.
        /// </summary>
        public Task Stop()
        {
            try
            {
                Player?.Stop();
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }

            try
            {
                TokenSource?.Cancel();
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Stops playback without waiting for it, then disposes the Volume property and its
        /// subscription.
        /// </summary>
        public void Dispose()
        {
            Stop();
            d.Dispose();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnVolumeChanged(float obj)
        {
            // Changes made while nothing is playing are dropped; the next Play starts at its own
            // volume argument.
            if (VolumeChanger != null) VolumeChanger.Volume = obj;
        }
    }
}
