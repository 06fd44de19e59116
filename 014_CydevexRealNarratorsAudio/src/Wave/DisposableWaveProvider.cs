/*
 * Builds a chain of providers from a source and a series of conversion steps, reads from the last
 * step, and disposes the disposable stages together. Each step's output is pushed onto a stack,
 * and Peek returns the newest stage, which serves Read and WaveFormat. The second constructor runs
 * the wave steps, converts to samples, runs the sample steps, then converts back to wave. Its
 * final wave stage is pushed last, so that stage is the one that gets read.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;

using NAudio.Wave;

namespace Cydevex.RealNarrators.Audio.Wave
{
    /// <summary>
    /// 
    /// WaveProviderからWaveProviderへの変換を行います。
    /// 変換先のIWaveProviderはIDisposableオブジェクトの場合、自動でDisposeします。
    /// 
    /// これを利用すると、TImeStretchProvider 等を利用している際に、不正な終了を防ぐことができます。
    /// 
    /// 他のスレッドからDisposeはしないでください。
    /// 
    /// </summary>
    internal class DisposableWaveProvider : IWaveProvider, IDisposable
    {

        private readonly Stack<IWaveProvider> waveProviders = new Stack<IWaveProvider>();
        private readonly Stack<ISampleProvider> sampleProviders = new Stack<ISampleProvider>();

        /// <summary>
        /// Collects each disposable stage as it is created, including a disposable source, so one
        /// Dispose releases the whole chain.
        /// </summary>
        private readonly CompositeDisposable _d = new CompositeDisposable();

        public DisposableWaveProvider(IWaveProvider source, params Func<IWaveProvider, IWaveProvider>[] factories)
        {
            // inspect the source for IDisposable
            if (source is IDisposable d)
            {
                // The source is pushed only when it is disposable; when any factory follows, a
                // factory output ends up on top anyway.
                this.waveProviders.Push(source);
                _d.Add(d);
            }

            // target provider
            IWaveProvider p = source;

            foreach (var i in factories)
            {
                // Each factory receives the previous stage, so factories are applied in array
                // order, for example a reader first and then a resampler.
                p = i.Invoke(p);

                this.waveProviders.Push(p);

                if (p is IDisposable d2)
                {
                    _d.Add(d2);
                }
            }
        }

        public DisposableWaveProvider(
              IWaveProvider source
            , IEnumerable<Func<IWaveProvider, IWaveProvider>> waveFuncs
            , Func<IWaveProvider, ISampleProvider> toSample
            , IEnumerable<Func<ISampleProvider, ISampleProvider>> sampleFuncs
            , Func<ISampleProvider, IWaveProvider> toWave
            )
        {
            // inspect the source for IDisposable
            if (source is IDisposable d)
            {
                this.waveProviders.Push(source);
                _d.Add(d);
            }

            // target provider
            IWaveProvider w = source;

            foreach (var iFunc in waveFuncs)
            {
                w = iFunc.Invoke(w);

                this.waveProviders.Push(w);

                if (w is IDisposable d2)
                {
                    _d.Add(d2);
                }
            }

            // The first sample stage is stacked and tracked only when it is disposable, while
            // every later sample stage is always stacked.
            var t = toSample.Invoke(w);
            if (t is IDisposable tDis)
            {
                sampleProviders.Push(t);
                _d.Add(tDis);
            }

            foreach (var iFunc in sampleFuncs)
            {
                t = iFunc.Invoke(t);

                this.sampleProviders.Push(t);

                if (t is IDisposable d3)
                {
                    _d.Add(d3);
                }
            }

            var k = toWave.Invoke(t);

            // This is pushed in every case, so the final wave stage sits on top whatever came
            // before it.
            this.waveProviders.Push(k);

            if (k is IDisposable kDis)
            {
                _d.Add(kDis);
            }
        }

        public void Dispose()
        {
            _d.Dispose();
        }

        public WaveFormat WaveFormat => waveProviders.Peek().WaveFormat;

        public int Read(byte[] buffer, int offset, int count)
        {
            return waveProviders.Peek().Read(buffer, offset, count);
        }
    }
}
