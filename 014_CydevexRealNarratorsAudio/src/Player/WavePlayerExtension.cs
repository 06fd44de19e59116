/*
 * Playback helpers for IWavePlayer. Wait turns the PlaybackStopped event into an awaitable task.
 * Both PlayTillEnd variants start playback, optionally pause at once, and then wait for the stop.
 * PlayTillEnd logs and rethrows: cancellations at trace level, other failures as errors.
 * PlayTillEndSafe instead reports Complete, Canceled or Error as a PlaybackResult.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NAudio.Wave;
using NLog;

namespace Cydevex.RealNarrators.Audio.Player
{
    public static class WavePlayerExtension
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public static bool IsPlaying(this IWavePlayer player)
        {
            if (player == null)
            {
                return false;
            }

            return player.PlaybackState == PlaybackState.Playing;
        }

        /// <summary>
        /// Restarts only a paused player; a playing or stopped player is left as it is.
        /// </summary>
        public static void Resume(this IWavePlayer player)
        {
            if (player.PlaybackState == PlaybackState.Paused)
            {
                player.Play();
            }
        }

        /// <summary>
        /// The token is checked on entry, when playback stops and after the wait, but nothing here
        /// stops the player when it fires. The task therefore completes only once PlaybackStopped
        /// is raised.
        /// </summary>
        public static async Task Wait(this IWavePlayer player, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            if (player.PlaybackState == PlaybackState.Stopped)
            {
                return;
            }

            var src = new TaskCompletionSource<bool>();

            // Detaches itself on its first call, so a single stop completes the task exactly once.
            // It cancels instead of completing if the token was signalled by then.
            void OnPlaybackStopped(object sender, StoppedEventArgs args)
            {
                try
                {
                    if (token.IsCancellationRequested)
                    {
                        src.TrySetCanceled(token);

                        return;
                    }

                    src.TrySetResult(true);
                }
                finally
                {
                    player.PlaybackStopped -= OnPlaybackStopped;
                }
            }

            player.PlaybackStopped += OnPlaybackStopped;
            // Re-checking after subscribing covers a stop that happened between the first check
            // and the subscription. TrySetResult lets the handler and this path both try to finish
            // without throwing.
            if (player.PlaybackState == PlaybackState.Stopped)
            {
                player.PlaybackStopped -= OnPlaybackStopped;
                src.TrySetResult(true);
            }

            await src.Task.ConfigureAwait(false);
            // Playback may end normally after the token fired; this turns that case into an
            // OperationCanceledException too.
            token.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// TaskCanceledException derives from OperationCanceledException, so its catch must come
        /// first. The second catch picks up ThrowIfCancellationRequested from Wait.
        /// </summary>
        public static async Task PlayTillEnd(this IWavePlayer player, bool initialPause, CancellationToken token)
        {
            try
            {
                _logger.Trace("Play");
                player.Play();
                if (initialPause)
                {
                    _logger.Trace("Pause");
                    player.Pause();
                }
                await player.Wait(token).ConfigureAwait(false);
                _logger.Trace("Complete");
            }
            catch (TaskCanceledException e)
            {
                _logger.Trace(e);
                throw;
            }
            catch (OperationCanceledException e)
            {
                _logger.Trace(e);
                throw;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Any exception is swallowed here: either form of cancellation maps to Canceled, anything
        /// else is logged as an error and maps to Error.
        /// </summary>
        public static async Task<PlaybackResult> PlayTillEndSafe(this IWavePlayer player, bool initialPause, CancellationToken token)
        {
            try
            {
                _logger.Trace("Play");
                player.Play();
                if (initialPause)
                {
                    _logger.Trace("Pause");
                    player.Pause();
                }

                await player.Wait(token).ConfigureAwait(false);
                _logger.Trace("Complete");
                return PlaybackResult.Complete;
            }
            catch (TaskCanceledException e)
            {
                _logger.Trace(e);
                return PlaybackResult.Canceled;
            }
            catch (OperationCanceledException e)
            {
                _logger.Trace(e);
                return PlaybackResult.Canceled;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return PlaybackResult.Error;
            }
        }
    }
}
