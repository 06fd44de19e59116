/*
 * Exposes read-only slide-show settings: the timing mode, the default slide duration for embedded
 * mode, looping, and the presentation type.
 */
using System;

namespace Cydevex.RealNarrators.Presenting
{
    public interface IApplicationSlideShowSettings
    {
        SlideShowMode SlideShowMode { get; }

        /// <summary>
        /// 組み込み式の場合の、スライドの表示時間の既定値を得る
        /// </summary>
        TimeSpan DefaultDuration { get; }

        /// <summary>
        /// スライドショーをループ再生する
        /// </summary>
        bool LoopSlideShow { get; }
        SlideShowType SlideShowType { get; }
    }
}
