using System;

namespace Cydevex.RealNarrators.Presenting.RealTime
{
    public interface ISlideShowContext
    {
        /// <summary>
        /// Stop ボタンが押下された時
        /// </summary>
        event EventHandler CloseCaption;

        /// <summary>
        /// CaptionをWPFでウィンドウ表示させるにあたり、表示対象がCaptionであることを通知する。
        /// </summary>
        event EventHandler<string> SetCaption;

        /// <summary>
        /// キャプションの表示対象が与えられたことから、OwnerWindowにWPFのウィンドウを表示させる。
        /// </summary>
        event EventHandler<nint> ShowCaption;

        /// <summary>
        /// [■]ボタンが押下された時、処理を実行する。
        /// </summary>
        void CaptionOnStop();

        /// <summary>
        /// [▶]ボタンが押下された時、処理を実行する。
        /// </summary>
        void CaptionOnPlay();

        /// <summary>
        /// [‖]ボタンが押下された時、処理を実行する。
        /// </summary>
        void CaptionOnPause();

        /// <summary>
        /// [|&lt;&lt;]ボタンが押下された時、処理を実行する。
        /// </summary>
        void CaptionOnPrev();

        /// <summary>
        /// [&gt;&gt;|]ボタンが押下された時、処理を実行する。
        /// </summary>
        void CaptionOnNext();

        void FocusToSlideShowWindow();
    }

}
