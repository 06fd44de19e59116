using System;
using System.ComponentModel;

using NAudio.Wave;

namespace Cydevex.RealNarrators.Audio.Player.Source
{
    /// <summary>
    /// 音声ファイルや音声ストリームなど、再生可能な音声データのソースを表します。
    /// </summary>
    public interface IPlayerSource : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// 音声ソースから取得したストリームを取得します。
        /// </summary>
        WaveStream Stream { get; }

        /// <summary>
        /// プレイヤーに設定するための<see cref="IWaveProvider"/>のインスタンスを取得します。
        /// </summary>
        IWaveProvider WaveProvider { get; }

        /// <summary>
        /// 再生の現在位置を取得または設定します。
        /// </summary>
        TimeSpan CurrentTime { get; set; }

        /// <summary>
        /// ソースの再生時間を取得します。
        /// </summary>
        TimeSpan TotalTime { get; }

        /// <summary>
        /// ボリュームを取得・設定します。
        /// </summary>
        float Volume { get; set; }
    }
}
