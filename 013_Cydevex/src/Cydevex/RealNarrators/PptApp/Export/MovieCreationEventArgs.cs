using System;

namespace Cydevex.RealNarrators.PptApp.Export
{
    /// <summary>
    /// スライドから動画作成の状態遷移を示すイベント引数データを表現します。
    /// </summary>
    public class MovieCreationEventArgs : EventArgs
    {
        /// <summary>
        /// 状態を指定してこのクラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="state"> 状態 </param>
        /// <param name="souceFileName"> 監視ファイル名 </param>
        /// <param name="elapsed"> 経過時間 </param>
        public MovieCreationEventArgs(MovieCreationState state, string souceFileName, TimeSpan elapsed)
        {
            State = state;
            SouceFileName = souceFileName;
            Elapsed = elapsed;
        }

        /// <summary>
        /// 状態を取得します。
        /// </summary>
        public MovieCreationState State { get; }

        /// <summary>
        /// 監視ファイルを示すファイル名を取得します。
        /// </summary>
        public string SouceFileName { get; }

        /// <summary>
        /// 経過時間を取得します。
        /// </summary>
        public TimeSpan Elapsed { get; }

        /// <summary>
        /// 格納されている値を示す文字列を返します。
        /// </summary>
        /// <returns> 格納されている値を示す文字列 </returns>
        public override string ToString()
        {
            return $"{nameof(State)}:{State}, {nameof(SouceFileName)}:{SouceFileName}, {nameof(Elapsed)}:{Elapsed}";
        }
    }
}
