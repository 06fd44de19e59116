namespace Cydevex.RealNarrators.Presenting.RealTime.Test
{
    enum NarrationTiming
    {
        /// <summary>
        /// スライドスタート時
        /// </summary>
        SlideStart,

        /// <summary>
        /// アニメーションと共に
        /// </summary>
        WithAnimation,

        /// <summary>
        /// アニメーション後
        /// </summary>
        AfterAnimation,


        /// <summary>
        /// スライド終了時
        /// </summary>
        SlideEnd

    }

}
