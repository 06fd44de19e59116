namespace Cydevex.RealNarrators.Presenting.RealTime
{
    /// <summary>
    /// スライドショーの再生する工程を定義する。
    /// </summary>
    public enum RealTimeSlideShowPlayerState
    {
        SlideStartEnd,

        /// <summary>
        /// WithAnimationと同時にアニメーション中の状態
        /// </summary>
        WithAnimationEnd,

        /// <summary>
        /// アニメーション終了後
        /// </summary>
        AfterAnimationEnd,
        /// <summary>
        /// 終了スライド状態
        /// </summary>
        EndSlideEnd,




    }





}
