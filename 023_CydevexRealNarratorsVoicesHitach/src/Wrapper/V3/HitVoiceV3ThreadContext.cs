/*
 * One engine thread of the V3 engine: synthesis to PCM chunks, speech, wave files, per-thread
 * settings and symbol conversion, like its V4 sibling HitVoiceV4ThreadContext. The V3 engine has a
 * filter export, so FilterEx reaches the engine here.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Voices.Hitachi.Sign;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.Types;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.Utilities;

// ReSharper disable StringLiteralTypo

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V3
{
    /// <summary>
    /// Drives one numbered thread of the native speech engine, turning the engine's result codes
    /// into exceptions through ThrowIfError. Blocking work runs inside Task.Run, and StartOperation
    /// guards it so that only one of Talk, TalkSym, WaveFile, WaveFileSym, WaveOut or WaveOutSym
    /// runs on an instance at a time. The speech and wave-file methods start a job, poll HVStatus
    /// until the engine reports the end, check the job's final status, and then call HVAbort. The
    /// streaming methods preset text or symbols and pull PCM chunks with HVWaveOut until an end
    /// flag or end code arrives. The setting properties and MakeSym and CheckSym skip the busy
    /// flag, so they can be called while a guarded operation is running.
    /// </summary>
    public class HitVoiceV3ThreadContext : IHitVoiceThreadContext
    {
        /// <summary>
        /// Native entry points for the engine. Every call made through it here also passes
        /// _threadNumber, so reads and writes affect only this thread's state in the engine.
        /// </summary>
        private readonly HitVoiceV3Dll  _dll;
        /// <summary>
        /// Engine thread index, passed unchanged to every native call. Other instances with a
        /// different number act on separate engine threads.
        /// </summary>
        private readonly int            _threadNumber;
        /// <summary>
        /// Size in bytes of each buffer handed to HVWaveOut. The default is 2 * 1024 * 1024 =
        /// 2,097,152 bytes, and a buffer of this size is allocated for every chunk pulled by
        /// WaveOut and WaveOutSym.
        /// </summary>
        private readonly int            _bufferSize;
        /// <summary>
        /// Serialises access to _isBusy, so that the test and the set in StartOperation form one
        /// atomic step across threads.
        /// </summary>
        private readonly object         _lock   = new object();
        private readonly ILogger        _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// True from the moment StartOperation succeeds until its returned disposable is disposed.
        /// Every streaming, speech and wave-file operation checks it first.
        /// </summary>
        private          bool           _isBusy;

        /// <summary>
        /// Stores its arguments without validation. The thread number and the buffer size are fixed
        /// for the life of the instance.
        /// </summary>
        internal HitVoiceV3ThreadContext(HitVoiceV3Dll dll, int threadNumber, int bufferSize = 2 * 1024 * 1024)
        {
            _dll          = dll;
            _threadNumber = threadNumber;
            _bufferSize   = bufferSize;
        }

        /// <inheritdoc />
        public Task Talk(string text, CancellationToken token)
            => Task.Run(() =>
                        {
                            // Claims the instance before any native call. If another guarded
                            // operation holds it, ThreadStateException is thrown inside the task,
                            // so the returned task faults instead of waiting. The token passed to
                            // Task.Run only prevents the start when it is already cancelled. Once
                            // the task is running, cancellation is seen only by the polling loop.
                            using (StartOperation())
                            {
                                try
                                {
                                    // Starts the job on this engine thread with the third argument
                                    // fixed at 1. Completion is then observed by polling HVStatus
                                    // below, not through this call's result.
                                    _dll
                                       .HVTalk(_threadNumber, text, 1)
                                       .ThrowIfError(nameof(Talk));
                                    // Both values are written by every HVStatus call. The engine
                                    // status is acted on only after end turns non-zero.
                                    int              end;
                                    HitVoiceV3Result status;

                                    // Polls without sleeping until end is non-zero, checking
                                    // cancellation before each poll. A cancelled token returns
                                    // normally, so the task completes successfully rather than as
                                    // cancelled, and the finally block still aborts the engine
                                    // job.
                                    do
                                    {
                                        if (token.IsCancellationRequested)
                                            return;

                                        _dll
                                           .HVStatus(_threadNumber,
                                                     out end,
                                                     out status)
                                           .ThrowIfError(nameof(Talk));
                                    }
                                    while (end == 0);

                                    // This is the job's own outcome, which is separate from
                                    // whether the HVStatus call succeeded. A failed job surfaces
                                    // as an exception from the returned task.
                                    status
                                       .ThrowIfError(nameof(Talk));
                                }
                                finally
                                {
                                    // Runs on success, on cancellation and on exceptions, and it
                                    // runs before the using block releases the busy flag. The
                                    // result of the abort is not checked here.
                                    _dll
                                       .HVAbort(_threadNumber);
                                }
                            }
                        },
                        token);

        /// <inheritdoc />
        public Task TalkSym(string sym, CancellationToken token)
            => Task.Run(() =>
                        {
                            // Same guard as Talk. A second guarded call on this instance while
                            // this one runs fails with ThreadStateException.
                            using (StartOperation())
                            {
                                try
                                {
                                    // Passes the symbol string through Symbol.EnsureEol before the
                                    // engine sees it. WaveFileSym and WaveOutSym apply the same
                                    // step.
                                    sym = Symbol.EnsureEol(sym);
                                    _dll
                                       .HVTalkSym(_threadNumber, sym, 1)
                                       .ThrowIfError(nameof(TalkSym));
                                    // end and status are filled by HVStatus on each pass, as in
                                    // Talk.
                                    int              end;
                                    HitVoiceV3Result status;

                                    // Polls until the engine sets end. If cancellation is
                                    // requested, the method returns quietly and the finally block
                                    // runs.
                                    do
                                    {
                                        if (token.IsCancellationRequested)
                                            return;

                                        _dll
                                           .HVStatus(_threadNumber,
                                                     out end,
                                                     out status)
                                           .ThrowIfError(nameof(TalkSym));
                                    }
                                    while (end == 0);

                                    // Raises the engine's final job status for symbol playback.
                                    status
                                       .ThrowIfError(nameof(TalkSym));
                                }
                                finally
                                {
                                    // Here the abort result goes through ThrowIfError. A failing
                                    // abort therefore throws out of the finally block and replaces
                                    // any exception already leaving the try block.
                                    _dll
                                       .HVAbort(_threadNumber)
                                       .ThrowIfError(nameof(TalkSym));
                                }
                            }
                        },
                        token);

        /// <inheritdoc />
        public Task WaveFile(string text, string waveFile, CancellationToken token)
            => Task.Run(() =>
                        {
                            // Guards the file-writing job, the same way as Talk.
                            using (StartOperation())
                            {
                                try
                                {
                                    // Starts synthesis of text into the file at waveFile, with the
                                    // third argument 1. Completion is polled below.
                                    _dll
                                       .HVWaveFile(_threadNumber, text, waveFile, 1)
                                       .ThrowIfError(nameof(WaveFile));
                                    // Filled by each HVStatus poll below.
                                    int              end;
                                    HitVoiceV3Result status;

                                    // Same polling loop as Talk. Cancellation returns normally and
                                    // leaves the engine to be aborted in the finally block.
                                    do
                                    {
                                        if (token.IsCancellationRequested)
                                            return;

                                        _dll
                                           .HVStatus(_threadNumber,
                                                     out end,
                                                     out status)
                                           .ThrowIfError(nameof(WaveFile));
                                    }
                                    while (end == 0);

                                    // A failed write is reported only here, through the final job
                                    // status.
                                    status
                                       .ThrowIfError(nameof(WaveFile));
                                }
                                finally
                                {
                                    // Aborts the file job on every exit path. Its result is not
                                    // checked.
                                    _dll
                                       .HVAbort(_threadNumber);
                                }
                            }
                        },
                        token);

        /// <inheritdoc />
        public Task WaveFileSym(string sym, string waveFile, CancellationToken token)
            => Task.Run(() =>
                        {
                            // Guards the symbol-to-file job.
                            using (StartOperation())
                            {
                                try
                                {
                                    // Symbol input is passed through Symbol.EnsureEol before the
                                    // native call.
                                    sym = Symbol.EnsureEol(sym);
                                    _dll
                                       .HVWaveFileSym(_threadNumber, sym, waveFile, 1)
                                       .ThrowIfError(nameof(WaveFileSym));
                                    // Written by each HVStatus poll.
                                    int              end;
                                    HitVoiceV3Result status;

                                    // Polls until end is non-zero, or returns early on
                                    // cancellation.
                                    do
                                    {
                                        if (token.IsCancellationRequested)
                                            return;

                                        _dll
                                           .HVStatus(_threadNumber,
                                                     out end,
                                                     out status)
                                           .ThrowIfError(nameof(WaveFileSym));
                                    }
                                    while (end == 0);

                                    // Throws if the engine reports that the symbol-to-file job
                                    // failed.
                                    status
                                       .ThrowIfError(nameof(WaveFileSym));
                                }
                                finally
                                {
                                    // Stops the engine job before the busy flag is released. The
                                    // result is not checked.
                                    _dll
                                       .HVAbort(_threadNumber);
                                }
                            }
                        },
                        token);

        /// <inheritdoc />
        public void Pause()
            => _dll
              .HVPause(_threadNumber)
              .ThrowIfError(nameof(Pause));

        /// <inheritdoc />
        public void Continue()
            => _dll
              .HVContinue(_threadNumber)
              .ThrowIfError(nameof(Continue));

        /// <inheritdoc />
        public void Next()
            => _dll
              .HVNext(_threadNumber)
              .ThrowIfError(nameof(Next));
        
        /// <inheritdoc />
        public IObservable<byte[]> WaveOut(string text)
        {
            // Null or empty text returns an already completed empty sequence. It does not touch
            // the engine or the busy flag.
            if(text.IsNullOrEmpty())
                return Observable.Empty<byte[]>();
            
            // The producer runs once for each subscription. Each subscriber therefore starts its
            // own engine run, and two overlapping subscriptions on one instance collide in
            // StartOperation. An exception thrown inside the task faults it, and Observable.Create
            // delivers that fault to the subscriber as OnError.
            return Observable.Create<byte[]>(
                                             (o, token) => Task.Run(() =>
                                                                    {
                                                                        // The busy flag is held for the whole pull loop. It
                                                                        // is released after completion or after an
                                                                        // exception.
                                                                        using (StartOperation())
                                                                        {
                                                                            // Hands the text to this engine thread. The
                                                                            // HVWaveOut calls below then pull its audio chunk by
                                                                            // chunk.
                                                                            HitVoiceV3Result result = _dll
                                                                               .HVTextPreset(_threadNumber,
                                                                                             text);
                                                                            // A failed preset throws before any chunk is pulled,
                                                                            // so the subscriber gets OnError with no data.
                                                                            result
                                                                               .ThrowIfError(nameof(WaveOut));
                                                                            // buffer, size and end are refreshed on every pass
                                                                            // of the loop.
                                                                            byte[] buffer;
                                                                            int    size;
                                                                            int    end;

                                                                            // Loop that pulls one chunk per pass. It ends on
                                                                            // HVERR_WAVEND, on an end flag of 1, or on an
                                                                            // exception.
                                                                            do
                                                                            {
                                                                                // Allocates a new buffer of _bufferSize bytes for
                                                                                // every pull.
                                                                                buffer = new byte[_bufferSize];
                                                                                // The engine fills buffer, reports in size how many
                                                                                // bytes are valid, and sets end when the last chunk
                                                                                // has been delivered.
                                                                                result = _dll
                                                                                   .HVWaveOut(_threadNumber,
                                                                                              buffer,
                                                                                              _bufferSize,
                                                                                              out size,
                                                                                              out end);

                                                                                // HVERR_WAVEND counts as normal completion, not an
                                                                                // error. The sequence completes and the method
                                                                                // returns before the end flag is examined, so
                                                                                // nothing from this call's buffer is emitted.
                                                                                if (result.AsV3Error() == HitVoiceV3Error.HVERR_WAVEND)
                                                                                {
                                                                                    o.OnCompleted();

                                                                                    return;
                                                                                }

                                                                                // Any code other than HVERR_NO or HVERR_WAVEND is
                                                                                // logged together with the input text and then
                                                                                // passed to ThrowIfError.
                                                                                if (result.AsV3Error() != HitVoiceV3Error.HVERR_NO)
                                                                                {
                                                                                    // Logs the error code and the text before the
                                                                                    // exception is raised.
                                                                                    _logger.Error("Error@WaveOutSym Code = {0}, Text = \"{1}\"",
                                                                                                  result.AsV3Error(),
                                                                                                  text);
                                                                                    // An exception thrown here faults the task and ends
                                                                                    // the sequence with OnError.
                                                                                    result
                                                                                       .ThrowIfError(nameof(WaveOut));
                                                                                }
                                                                                else
                                                                                {
                                                                                    // Only the first size bytes hold audio. For example,
                                                                                    // with the default 2,097,152-byte buffer and a size
                                                                                    // of 8,192, the subscriber receives an 8,192-byte
                                                                                    // array. A size of 0 still emits an empty array.
                                                                                    byte[] waveData = buffer.Take(size)
                                                                                                            .ToArray();
                                                                                    // Chunks are emitted synchronously from the worker
                                                                                    // thread, in the order the engine produced them.
                                                                                    o.OnNext(waveData);
                                                                                }
                                                                            }
                                                                            while (end != 1);

                                                                            // Reached when a successful pull sets end to exactly
                                                                            // 1. Any other value of end keeps pulling.
                                                                            o.OnCompleted();
                                                                        }
                                                                    }));
        }

        /// <inheritdoc />
        public IObservable<byte[]> WaveOutSym(string sym)
        {
            // Null or empty symbols return an empty completed sequence, and no engine call is
            // made.
            if(sym.IsNullOrEmpty())
                return Observable.Empty<byte[]>();
            
            // One engine run per subscription, with the same completion and error behaviour as
            // WaveOut.
            return Observable.Create<byte[]>(
                                             (o, token) => Task.Run(() =>
                                                                    {
                                                                        // Holds the busy flag for the whole symbol stream.
                                                                        using (StartOperation())
                                                                        {
                                                                            // Normalises the symbol string with Symbol.EnsureEol
                                                                            // before presetting it.
                                                                            sym = Symbol.EnsureEol(sym);
                                                                            // Presets symbols rather than text. The HVWaveOut
                                                                            // loop below is the same as in WaveOut.
                                                                            HitVoiceV3Result result = _dll
                                                                               .HVSymPreset(_threadNumber,
                                                                                            sym);
                                                                            // If the preset fails, the subscriber receives
                                                                            // OnError before any data.
                                                                            result
                                                                               .ThrowIfError(nameof(WaveOutSym));
                                                                            byte[] buffer;
                                                                            int    size;
                                                                            int    end;

                                                                            do
                                                                            {
                                                                                // Allocates a new buffer of _bufferSize bytes for
                                                                                // every pull.
                                                                                buffer = new byte[_bufferSize];
                                                                                result = _dll
                                                                                   .HVWaveOut(_threadNumber,
                                                                                              buffer,
                                                                                              _bufferSize,
                                                                                              out size,
                                                                                              out end);

                                                                                // The end code completes the sequence without
                                                                                // emitting this pass's buffer.
                                                                                if (result.AsV3Error() == HitVoiceV3Error.HVERR_WAVEND)
                                                                                {
                                                                                    o.OnCompleted();

                                                                                    return;
                                                                                }

                                                                                // Any other failure code is logged with the symbol
                                                                                // string and then thrown.
                                                                                if (result.AsV3Error() != HitVoiceV3Error.HVERR_NO)
                                                                                {
                                                                                    _logger.Error("Error@WaveOutSym Code = {0}, Text = \"{1}\"",
                                                                                                  result.AsV3Error(),
                                                                                                  sym);
                                                                                    result
                                                                                       .ThrowIfError(nameof(WaveOutSym));
                                                                                }
                                                                                else
                                                                                {
                                                                                    // Trims the chunk to the size the engine reported.
                                                                                    byte[] waveData = buffer.Take(size)
                                                                                                            .ToArray();
                                                                                    o.OnNext(waveData);
                                                                                }
                                                                            }
                                                                            while (end != 1);

                                                                            // Completion after the end flag reached 1 on a
                                                                            // successful pull.
                                                                            o.OnCompleted();
                                                                        }
                                                                    }));
        }

        /// <inheritdoc />
        public int KindEx
        {
            // The value is read from the engine on every access, and nothing is cached here. A
            // failing result code throws instead of returning a stale or default value. The same
            // pattern applies to every numeric and boolean setting below.
            get
            {
                // The engine writes the current setting for this thread into value.
                _dll
                   .HVGetKindEx(out int value,
                                _threadNumber)
                   .ThrowIfError(nameof(KindEx));

                return value;
            }
            // Passes the value unchanged to the engine. Any range check happens only in the
            // engine's result code, which ThrowIfError turns into an exception.
            set
                => _dll
                  .HVSetKindEx(value,
                               _threadNumber)
                  .ThrowIfError(nameof(KindEx));
        }

        /// <inheritdoc />
        public int SpeedEx
        {
            // Read fresh from the engine on each access.
            get
            {
                _dll
                   .HVGetSpeedEx(out int value,
                                 _threadNumber)
                   .ThrowIfError(nameof(SpeedEx));

                return value;
            }
            // Writes the new speed for this thread only. Other engine threads keep their own
            // values.
            set
                => _dll
                  .HVSetSpeedEx(value,
                                _threadNumber)
                  .ThrowIfError(nameof(SpeedEx));
        }

        /// <inheritdoc />
        public int PitchEx
        {
            // Read fresh from the engine on each access.
            get
            {
                _dll
                   .HVGetPitchEx(out int value,
                                 _threadNumber)
                   .ThrowIfError(nameof(PitchEx));

                return value;
            }
            // Writes the pitch for this thread. There is no local range check.
            set
                => _dll
                  .HVSetPitchEx(value,
                                _threadNumber)
                  .ThrowIfError(nameof(PitchEx));
        }

        /// <inheritdoc />
        public int VolumeEx
        {
            // Read fresh from the engine on each access.
            get
            {
                _dll
                   .HVGetVolumeEx(out int value,
                                  _threadNumber)
                   .ThrowIfError(nameof(VolumeEx));

                return value;
            }
            // Writes the volume for this thread. An invalid value surfaces as an exception.
            set
                => _dll
                  .HVSetVolumeEx(value,
                                 _threadNumber)
                  .ThrowIfError(nameof(VolumeEx));
        }

        /// <inheritdoc />
        public int FormatEx
        {
            // Reads the current output format setting of this engine thread.
            get
            {
                _dll
                   .HVGetFormatEx(out int value,
                                  _threadNumber)
                   .ThrowIfError(nameof(FormatEx));

                return value;
            }
            // Changes the format for later operations on this thread.
            set
                => _dll
                  .HVSetFormatEx(value,
                                 _threadNumber)
                  .ThrowIfError(nameof(FormatEx));
        }

        /// <inheritdoc />
        public HitachiEmotion EmotionEx
        {
            // The engine returns the value directly as the HitachiEmotion type.
            get
            {
                _dll
                   .HVGetEmotionEx(out HitachiEmotion value,
                                   _threadNumber)
                   .ThrowIfError(nameof(EmotionEx));

                return value;
            }
            // The enum value is passed unchanged to the engine.
            set
                => _dll
                  .HVSetEmotionEx(value,
                                  _threadNumber)
                  .ThrowIfError(nameof(EmotionEx));
        }

        /// <inheritdoc />
        public HitachiEffect EffectEx
        {
            // The engine returns the value directly as HitachiEffect.
            get
            {
                _dll
                   .HVGetEffectEx(out HitachiEffect value,
                                  _threadNumber)
                   .ThrowIfError(nameof(EffectEx));

                return value;
            }
            // Writes the effect for this thread. Errors from the engine throw.
            set
                => _dll
                  .HVSetEffectEx(value,
                                 _threadNumber)
                  .ThrowIfError(nameof(EffectEx));
        }

        /// <inheritdoc />
        public int IntonationEx
        {
            // Read fresh from the engine on each access.
            get
            {
                _dll
                   .HVGetIntonationEx(out int value,
                                      _threadNumber)
                   .ThrowIfError(nameof(IntonationEx));

                return value;
            }
            // Writes intonation for this thread without a local range check.
            set
                => _dll
                  .HVSetIntonationEx(value,
                                     _threadNumber)
                  .ThrowIfError(nameof(IntonationEx));
        }

        /// <inheritdoc />
        public bool UnvoiceEx
        {
            // The native binding supplies a bool directly, so no integer conversion happens here.
            get
            {
                _dll
                   .HVGetUnvoiceEx(out bool value,
                                   _threadNumber)
                   .ThrowIfError(nameof(UnvoiceEx));

                return value;
            }
            // Writes the bool unchanged for this thread.
            set
                => _dll
                  .HVSetUnvoiceEx(value,
                                  _threadNumber)
                  .ThrowIfError(nameof(UnvoiceEx));
        }

        /// <inheritdoc />
        public int EndPauseEx
        {
            // Read fresh from the engine on each access.
            get
            {
                _dll
                   .HVGetEndPauseEx(out int value,
                                    _threadNumber)
                   .ThrowIfError(nameof(EndPauseEx));

                return value;
            }
            // Writes the end-pause value for this thread.
            set
                => _dll
                  .HVSetEndPauseEx(value,
                                   _threadNumber)
                  .ThrowIfError(nameof(EndPauseEx));
        }

        /// <inheritdoc />
        public bool ReadTimeEx
        {
            // Reads a bool switch from the engine. ReadDateEx through ReadDayEx below use the same
            // get/set pattern.
            get
            {
                _dll
                   .HVGetReadTimeEx(out bool value,
                                    _threadNumber)
                   .ThrowIfError(nameof(ReadTimeEx));

                return value;
            }
            // Writes the switch for this thread only.
            set
                => _dll
                  .HVSetReadTimeEx(value,
                                   _threadNumber)
                  .ThrowIfError(nameof(ReadTimeEx));
        }

        /// <inheritdoc />
        public bool ReadDateEx
        {
            // Read fresh from the engine on each access.
            get
            {
                _dll
                   .HVGetReadDateEx(out bool value,
                                    _threadNumber)
                   .ThrowIfError(nameof(ReadDateEx));

                return value;
            }
            // Writes this thread's switch. Errors throw.
            set
                => _dll
                  .HVSetReadDateEx(value,
                                   _threadNumber)
                  .ThrowIfError(nameof(ReadDateEx));
        }

        /// <inheritdoc />
        public bool ReadTelEx
        {
            // Read fresh from the engine on each access.
            get
            {
                _dll
                   .HVGetReadTelEx(out bool value,
                                   _threadNumber)
                   .ThrowIfError(nameof(ReadTelEx));

                return value;
            }
            // Writes this thread's switch. Errors throw.
            set
                => _dll
                  .HVSetReadTelEx(value,
                                  _threadNumber)
                  .ThrowIfError(nameof(ReadTelEx));
        }

        /// <inheritdoc />
        public bool ReadMDateEx
        {
            // Read fresh from the engine on each access.
            get
            {
                _dll
                   .HVGetReadMDateEx(out bool value,
                                     _threadNumber)
                   .ThrowIfError(nameof(ReadMDateEx));

                return value;
            }
            // Writes this thread's switch. Errors throw.
            set
                => _dll
                  .HVSetReadMDateEx(value,
                                    _threadNumber)
                  .ThrowIfError(nameof(ReadMDateEx));
        }

        /// <inheritdoc />
        public bool ReadDayEx
        {
            // Read fresh from the engine on each access.
            get
            {
                _dll
                   .HVGetReadDayEx(out bool value,
                                   _threadNumber)
                   .ThrowIfError(nameof(ReadDayEx));

                return value;
            }
            // Writes this thread's switch. Errors throw.
            set
                => _dll
                  .HVSetReadDayEx(value,
                                  _threadNumber)
                  .ThrowIfError(nameof(ReadDayEx));
        }

        /// <inheritdoc />
        public HitachiReadAlpha ReadAlphaEx
        {
            // The engine returns the value directly as HitachiReadAlpha.
            get
            {
                _dll
                   .HVGetReadAlphaEx(out HitachiReadAlpha value,
                                     _threadNumber)
                   .ThrowIfError(nameof(ReadAlphaEx));

                return value;
            }
            // The enum value is passed unchanged to the engine.
            set
                => _dll
                  .HVSetReadAlphaEx(value,
                                    _threadNumber)
                  .ThrowIfError(nameof(ReadAlphaEx));
        }

        /// <inheritdoc />
        public HitachiReadNum ReadNumEx
        {
            // The engine returns the value directly as HitachiReadNum.
            get
            {
                _dll
                   .HVGetReadNumEx(out HitachiReadNum value,
                                   _threadNumber)
                   .ThrowIfError(nameof(ReadNumEx));

                return value;
            }
            // The enum value is passed unchanged to the engine.
            set
                => _dll
                  .HVSetReadNumEx(value,
                                  _threadNumber)
                  .ThrowIfError(nameof(ReadNumEx));
        }

        /// <inheritdoc />
        public string ReadSignEx
        {
            // Builds a string of the enabled signs by asking the engine about each known sign in
            // turn. The result lists characters in SignA order, not in the order a caller set
            // them.
            get
            {
                // Collects the enabled signs. It stays empty if none are enabled.
                StringBuilder value = new StringBuilder();

                // SignA is nested, and SelectMany flattens it into one sequence of strings, one
                // engine query per string.
                foreach (string s in HitachiSign.SignA
                                                .SelectMany(s => s))
                {
                    // The engine identifies a sign by this Shift-JIS based integer code, not by
                    // the string.
                    int charSjisCode = Helper.GetSJisCharCode(s);
                    _dll
                       .HVGetReadSignEx(charSjisCode,
                                        out int v,
                                        _threadNumber)
                       .ThrowIfError(nameof(ReadSignEx));

                    // Only a reported value of exactly 1 counts as enabled. Any other value leaves
                    // the sign out.
                    if (v == 1)
                        value.Append(s);
                }

                return value.ToString();
            }
            // Writes every known sign, 1 if value contains it and 0 otherwise, so the string fully
            // replaces the previous selection. For example, setting an empty string disables all
            // signs. Characters that are not in SignA are ignored.
            set
            {
                // Null is rejected before any engine call, so the previous selection stays intact.
                if (value == null)
                    throw new ArgumentNullException();

                // Iterates the same flattened SignA sequence as the getter, so both cover the same
                // signs.
                foreach (string s in HitachiSign.SignA
                                                .SelectMany(s => s))
                {
                    // Converts the sign to the engine's key, as in the getter.
                    int charSjisCode = Helper.GetSJisCharCode(s);

                    // The test is a substring match of s within value. When s is a single
                    // character, it is a membership test.
                    if (value.Contains(s))
                        _dll
                           .HVSetReadSignEx(charSjisCode,
                                            1,
                                            _threadNumber);
                    else
                        _dll
                           .HVSetReadSignEx(charSjisCode,
                                            0,
                                            _threadNumber);
                }
            }
        }

        /// <inheritdoc />
        public HitachiDelimiters DelimiterEx
        {
            // Builds a flags value from eight per-index engine switches.
            get
            {
                // Starts with no flags, so a thread that reports every index as 0 returns None.
                HitachiDelimiters result = HitachiDelimiters.None;

                // Engine indices 0 to 7 are each mapped to one flag. For example, if only indices
                // 0 and 2 report non-zero, the result is the OR of those two mapped flags.
                for (int i = 0; i < 8; i++)
                {
                    _dll
                       .HVGetDelimiterEx(i,
                                         out int v,
                                         _threadNumber)
                       .ThrowIfError(nameof(DelimiterEx));

                    // The index-to-flag mapping lives in HitachiDelimitersHelper. The setter uses
                    // the same mapping, so get and set stay symmetric.
                    HitachiDelimiters delimiter = HitachiDelimitersHelper.IndexToHitachiDelimiters(i);

                    // Here any non-zero value counts as set, unlike ReadSignEx, which requires
                    // exactly 1.
                    if (v != 0)
                        result |= delimiter;
                }

                return result;
            }
            // Writes all eight indices, so any flag missing from value is cleared in the engine.
            // If a call fails partway, the indices already written keep their new values.
            set
            {
                // Same eight indices and the same order as the getter.
                for (int i = 0; i < 8; i++)
                {
                    // Looks up the flag that corresponds to engine index i.
                    HitachiDelimiters hitDel =
                        HitachiDelimitersHelper.IndexToHitachiDelimiters(i);
                    // Sends 1 when value contains the flag and 0 otherwise.
                    _dll
                       .HVSetDelimiterEx(i,
                                         value.HasFlag(hitDel) ? 1 : 0,
                                         _threadNumber)
                       .ThrowIfError(nameof(DelimiterEx));
                }
            }
        }

        /// <inheritdoc />
        public bool FilterEx
        {
            // Read fresh from the engine on each access.
            get
            {
                _dll
                   .HVGetFilterEx(out bool value,
                                  _threadNumber)
                   .ThrowIfError(nameof(FilterEx));

                return value;
            }
            // Writes the bool unchanged for this thread.
            set
                => _dll
                  .HVSetFilterEx(value,
                                 _threadNumber)
                  .ThrowIfError(nameof(FilterEx));
        }

        /// <inheritdoc />
        public bool NasalEx
        {
            // Read fresh from the engine on each access.
            get
            {
                _dll
                   .HVGetNasalEx(out bool value,
                                 _threadNumber)
                   .ThrowIfError(nameof(NasalEx));

                return value;
            }
            // Writes the bool for this thread. Errors throw.
            set
                => _dll
                  .HVSetNasalEx(value,
                                _threadNumber)
                  .ThrowIfError(nameof(NasalEx));
        }

        /// <inheritdoc />
        public int CommandEx
        {
            // Read fresh from the engine on each access.
            get
            {
                _dll
                   .HVGetCommandEx(out int value,
                                   _threadNumber)
                   .ThrowIfError(nameof(CommandEx));

                return value;
            }
            // Writes the value unchanged for this thread.
            set
                => _dll
                  .HVSetCommandEx(value,
                                  _threadNumber)
                  .ThrowIfError(nameof(CommandEx));
        }

        /// <inheritdoc />
        public int FuriganaEx
        {
            // Read fresh from the engine on each access.
            get
            {
                _dll
                   .HVGetFuriganaEx(out int value,
                                    _threadNumber)
                   .ThrowIfError(nameof(FuriganaEx));

                return value;
            }
            // Writes the value for this thread. Errors throw.
            set
                => _dll
                  .HVSetFuriganaEx(value,
                                   _threadNumber)
                  .ThrowIfError(nameof(FuriganaEx));
        }

        /// <inheritdoc />
        public int Furigana2Ex
        {
            // Read fresh from the engine on each access.
            get
            {
                _dll
                   .HVGetFurigana2Ex(out int value,
                                     _threadNumber)
                   .ThrowIfError(nameof(Furigana2Ex));

                return value;
            }
            // Writes the value for this thread. Errors throw.
            set
                => _dll
                  .HVSetFurigana2Ex(value,
                                    _threadNumber)
                  .ThrowIfError(nameof(Furigana2Ex));
        }

        /// <inheritdoc />
        public string MakeSym(string text)
        {
            // The output buffer starts at a capacity of 1024 characters. That capacity is what the
            // engine receives as the buffer size.
            StringBuilder sym = new StringBuilder(1024);
            // The engine converts text into symbol notation and writes it into sym. A failing
            // result code throws before anything is returned.
            _dll
               .HVMakeSym(_threadNumber,
                          text,
                          sym,
                          sym.Capacity)
               .ThrowIfError(nameof(MakeSym));

            // Returns whatever the engine wrote into the builder.
            return sym.ToString();
        }

        /// <inheritdoc />
        public bool CheckSym(string sym)
        {
            // Any exception from the check becomes false and is logged at Debug level. sym is
            // passed exactly as given, without Symbol.EnsureEol.
            try
            {
                // The engine validates the symbol string for this thread. A failure result throws
                // and is caught below.
                _dll
                   .HVCheckSym(_threadNumber,
                               sym)
                   .ThrowIfError(nameof(CheckSym));

                // Reached only when the engine accepted the symbols.
                return true;
            }
            catch (Exception e)
            {
                // The exception is kept in the debug log, so the caller sees only false.
                _logger.Debug(e);

                // Invalid symbols and native failures alike return false.
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is busy.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is busy; otherwise, <c>false</c>.
        /// </value>
        public bool IsBusy
        {
            // Reports whether a guarded operation currently holds this instance.
            get => _isBusy;

            private set
            {
                lock (_lock)
                {
                    _isBusy = value;
                }
            }
        }

        /// <summary>
        /// Testing and setting the flag under one lock means two concurrent callers cannot both see
        /// false. Callers must dispose the returned object, as the using blocks do. Otherwise the
        /// instance stays busy and every later guarded call throws.
        /// </summary>
        private IDisposable StartOperation()
        {
            // Holds the lock for both the test and the set.
            lock (_lock)
            {
                // An overlapping call fails fast with ThreadStateException and is not queued.
                if (_isBusy)
                    throw new ThreadStateException();

                // Marks the instance as busy before returning the release handle.
                _isBusy = true;

                // The release takes the same lock. Disposable.Create runs its action only once,
                // even if the handle is disposed more than once.
                return Disposable.Create(() => { lock (_lock) { _isBusy = false; } });
            }
        }
    }
}
