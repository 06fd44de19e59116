using Microsoft.Office.Interop.PowerPoint;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    /// <summary>
    /// 字幕の追加結果を提供します。
    /// </summary>
    public class CaptionEmbedResult
    {
        /// <summary>
        /// 登録操作が失敗した<see cref="EffectInfo"/>を指定して、成功状態は失敗にしてこのクラスのインスタンスを初期化します。
        /// </summary>
        public CaptionEmbedResult(Caption caption, EffectInfo target)
        {
            CationEffect = null;
            CationExitEffect = null;
            Caption = caption;
            Target = target;
        }

        /// <summary>
        /// 字幕のアニメーション情報を指定して、このクラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="cationEffect"> 字幕アニメーション情報 </param>
        /// <param name="cationExitEffect"> 退場時字幕アニメーション情報 </param>
        /// <param name="caption"> 格納された字幕情報 </param>
        /// <param name="target"> 字幕アニメーションの開始ターゲット </param>
        public CaptionEmbedResult(EffectInfo cationEffect, EffectInfo cationExitEffect, Caption caption, EffectInfo target)
        {
            CationEffect = cationEffect;
            CationExitEffect = cationExitEffect;
            Caption = caption;
            Target = target;
        }

        /// <summary>
        /// 字幕アニメーションの開始ターゲットを取得します。
        /// </summary>
        public EffectInfo Target { get; }

        /// <summary>
        /// 字幕アニメーションの情報を取得します。
        /// </summary>
        public EffectInfo CationEffect { get; }

        /// <summary>
        /// 退場時字幕アニメーションの情報を取得します。
        /// </summary>
        public EffectInfo CationExitEffect { get; }

        /// <summary>
        /// 格納された字幕情報を取得します。
        /// </summary>
        public Caption Caption { get; }

        /// <summary>
        /// 登録処理が成功したかを取得します。
        /// </summary>
        public bool Success => CationEffect != null;
    }
}
