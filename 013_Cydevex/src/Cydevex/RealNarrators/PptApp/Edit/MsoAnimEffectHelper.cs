/*
 * Turns a PowerPoint animation effect enum value into a Japanese display label through one
 * stateless static method. A single switch returns a fixed string literal for each listed effect,
 * and a generic unknown-effect label for anything else, so the result is never null. No state is
 * shared and no call order is required. The labels are hard-coded literals rather than loaded from
 * resources, so adding or rewording an effect's label means editing a case in this switch.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    /// <summary>
    /// Static and without fields, so callers use it without creating an instance, and concurrent
    /// calls cannot interfere with each other.
    /// </summary>
    public static class MsoAnimEffectHelper
    {
        /// <summary>
        /// Accepts any MsoAnimEffect value, including an integer cast to the enum that names no
        /// listed member; such a value does not throw but falls through to the default label. For
        /// example, msoAnimEffectPathArcLeft returns アーチ (左) パスで移動, while an unlisted value returns
        /// 未知のアニメーション効果.
        /// </summary>
        public static string ToJapaneseDescription(MsoAnimEffect msoAnimEffect)
        {
            // Each case returns directly, so there is no break and no fall-through between cases.
            // The order of the cases has no bearing on the result, because a C# switch matches
            // exact constant values and does not allow the same value to appear twice.
            switch (msoAnimEffect)
            {
                // The effects from here through ContrastingColor are labeled with a bare name and
                // no 効果 suffix, while most entries after them carry that suffix. Keep the
                // surrounding pattern when adding a case so that labels stay uniform.
                case MsoAnimEffect.msoAnimEffectAppear:
                    return "アピール";
                case MsoAnimEffect.msoAnimEffectArcUp:
                    return "アーチ (上)";
                case MsoAnimEffect.msoAnimEffectAscend:
                    return "アップ";
                case MsoAnimEffect.msoAnimEffectBlast:
                    return "爆破";
                case MsoAnimEffect.msoAnimEffectBlinds:
                    return "ブラインド";
                case MsoAnimEffect.msoAnimEffectBoldFlash:
                    return "ボールドフラッシュ";
                case MsoAnimEffect.msoAnimEffectBoldReveal:
                    return "太字表示";
                case MsoAnimEffect.msoAnimEffectBoomerang:
                    return "ブーメラン";
                case MsoAnimEffect.msoAnimEffectBounce:
                    return "バウンド";
                case MsoAnimEffect.msoAnimEffectBox:
                    return "ボックス";
                case MsoAnimEffect.msoAnimEffectBrushOnColor:
                    return "カラーブラシ";
                case MsoAnimEffect.msoAnimEffectBrushOnUnderline:
                    return "下線ブラシ";
                case MsoAnimEffect.msoAnimEffectCenterRevolve:
                    return "リボルブ";
                // Every label in the Change group ends in の変更, preceded by the property being
                // changed: fill color, font, font color, font size, style or line color.
                case MsoAnimEffect.msoAnimEffectChangeFillColor:
                    return "塗りつぶしの色の変更";
                case MsoAnimEffect.msoAnimEffectChangeFont:
                    return "フォントの変更";
                case MsoAnimEffect.msoAnimEffectChangeFontColor:
                    return "フォントの色の変更";
                case MsoAnimEffect.msoAnimEffectChangeFontSize:
                    return "フォント サイズの変更";
                case MsoAnimEffect.msoAnimEffectChangeFontStyle:
                    return "スタイルの変更";
                case MsoAnimEffect.msoAnimEffectChangeLineColor:
                    return "線の色の変更";
                case MsoAnimEffect.msoAnimEffectCheckerboard:
                    return "チェッカーボード効果";
                case MsoAnimEffect.msoAnimEffectCircle:
                    return "サークル";
                case MsoAnimEffect.msoAnimEffectColorBlend:
                    return "カラー ブレンド";
                case MsoAnimEffect.msoAnimEffectColorReveal:
                    return "表示される色";
                case MsoAnimEffect.msoAnimEffectColorWave:
                    return "カラー ウェーブ";
                // This label and the next differ only by the trailing 2, which is the only thing a
                // caller showing labels has to tell ComplementaryColor and ComplementaryColor2
                // apart.
                case MsoAnimEffect.msoAnimEffectComplementaryColor:
                    return "補色";
                case MsoAnimEffect.msoAnimEffectComplementaryColor2:
                    return "補色 2";
                case MsoAnimEffect.msoAnimEffectContrastingColor:
                    return "カラー コントラスト";
                case MsoAnimEffect.msoAnimEffectCrawl:
                    return "クロール効果";
                case MsoAnimEffect.msoAnimEffectCredits:
                    return "クレジット効果";
                // Custom has its own explicit label here; it is matched like any other constant
                // and does not reach the default branch.
                case MsoAnimEffect.msoAnimEffectCustom:
                    return "ユーザー設定の効果";
                case MsoAnimEffect.msoAnimEffectDarken:
                    return "暗くする効果";
                case MsoAnimEffect.msoAnimEffectDesaturate:
                    return "薄くする効果";
                case MsoAnimEffect.msoAnimEffectDescend:
                    return "ダウン効果";
                case MsoAnimEffect.msoAnimEffectDiamond:
                    return "ひし形効果";
                case MsoAnimEffect.msoAnimEffectDissolve:
                    return "ディゾルブ効果";
                case MsoAnimEffect.msoAnimEffectEaseIn:
                    return "イーズイン効果";
                case MsoAnimEffect.msoAnimEffectExpand:
                    return "エクスパンド効果";
                case MsoAnimEffect.msoAnimEffectFade:
                    return "フェード効果";
                case MsoAnimEffect.msoAnimEffectFadedSwivel:
                    return "フェードとターン効果";
                case MsoAnimEffect.msoAnimEffectFadedZoom:
                    return "フェードとズーム効果";
                case MsoAnimEffect.msoAnimEffectFlashBulb:
                    return "フラッシュ バルブ効果";
                case MsoAnimEffect.msoAnimEffectFlashOnce:
                    return "フラッシュ";
                case MsoAnimEffect.msoAnimEffectFlicker:
                    return "明滅効果";
                case MsoAnimEffect.msoAnimEffectFlip:
                    return "フリップ効果";
                case MsoAnimEffect.msoAnimEffectFloat:
                    return "フローと効果";
                case MsoAnimEffect.msoAnimEffectFly:
                    return "スライド効果";
                case MsoAnimEffect.msoAnimEffectFold:
                    return "フォールド効果";
                case MsoAnimEffect.msoAnimEffectGlide:
                    return "グライダー効果";
                case MsoAnimEffect.msoAnimEffectGrowAndTurn:
                    return "グローとターン効果";
                case MsoAnimEffect.msoAnimEffectGrowShrink:
                    return "拡大と収縮効果";
                case MsoAnimEffect.msoAnimEffectGrowWithColor:
                    return "カラーで拡大する効果";
                case MsoAnimEffect.msoAnimEffectLighten:
                    return "明るくする効果";
                case MsoAnimEffect.msoAnimEffectLightSpeed:
                    return "ライト スピード効果";
                // The three media effects here share the メディアの prefix. MediaPlayFromBookmark uses
                // the same wording, but its case sits at the end of the switch, which changes
                // nothing about how it is matched.
                case MsoAnimEffect.msoAnimEffectMediaPause:
                    return "メディアの一時停止効果";
                case MsoAnimEffect.msoAnimEffectMediaPlay:
                    return "メディアの再生効果";
                case MsoAnimEffect.msoAnimEffectMediaStop:
                    return "メディアの停止効果";
                // These four star-shaped path effects reuse the enum member's English stem plus
                // 効果, instead of the パスで移動 wording used by the path cases below. Searching labels
                // for that suffix will therefore not find these four.
                case MsoAnimEffect.msoAnimEffectPath4PointStar:
                    return "Path4PointStar 効果";
                case MsoAnimEffect.msoAnimEffectPath5PointStar:
                    return "Path5PointStar 効果";
                case MsoAnimEffect.msoAnimEffectPath6PointStar:
                    return "Path6PointStar 効果";
                case MsoAnimEffect.msoAnimEffectPath8PointStar:
                    return "Path8PointStar 効果";
                // From here to PathZigzag, every label ends in パスで移動. Many directional variants
                // put the direction in parentheses, as in アーチ (右) パスで移動, but some, such as
                // PathLeft and PathDown, phrase it without parentheses.
                case MsoAnimEffect.msoAnimEffectPathArcDown:
                    return "アーチ (下) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathArcLeft:
                    return "アーチ (左) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathArcRight:
                    return "アーチ (右) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathArcUp:
                    return "アーチ (上) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathBean:
                    return "豆のパスで移動";
                case MsoAnimEffect.msoAnimEffectPathBounceLeft:
                    return "バウンド (左) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathBounceRight:
                    return "バウンド (右) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathBuzzsaw:
                    return "丸のこのパスで移動";
                case MsoAnimEffect.msoAnimEffectPathCircle:
                    return "環状パスで移動";
                case MsoAnimEffect.msoAnimEffectPathCrescentMoon:
                    return "三日月のパスで移動";
                case MsoAnimEffect.msoAnimEffectPathCurvedSquare:
                    return "四角形 (曲線) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathCurvedX:
                    return "曲線 (X 型) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathCurvyLeft:
                    return "湾曲カーブ (左) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathCurvyRight:
                    return "湾曲カーブ (右) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathCurvyStar:
                    return "星 (曲線) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathDecayingWave:
                    return "波線 (減衰曲線) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathDiagonalDownRight:
                    return "対角線 (右下) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathDiagonalUpRight:
                    return "対角線 (右上) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathDiamond:
                    return "ひし形のパスで移動";
                case MsoAnimEffect.msoAnimEffectPathDown:
                    return "下向きのパスで移動";
                case MsoAnimEffect.msoAnimEffectPathEqualTriangle:
                    return "正三角形パスで移動";
                case MsoAnimEffect.msoAnimEffectPathFigure8Four:
                    return "8 の字 (ダブル) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathFootball:
                    return "フットボール パスで移動";
                case MsoAnimEffect.msoAnimEffectPathFunnel:
                    return "じょうごパスで移動";
                case MsoAnimEffect.msoAnimEffectPathHeart:
                    return "ハート型のパスで移動";
                case MsoAnimEffect.msoAnimEffectPathHeartbeat:
                    return "鼓動のパスで移動";
                case MsoAnimEffect.msoAnimEffectPathHexagon:
                    return "六角形パスで移動";
                case MsoAnimEffect.msoAnimEffectPathHorizontalFigure8:
                    return "8 の字 (横) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathInvertedSquare:
                    return "四角形 (転回) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathInvertedTriangle:
                    return "三角形 (転回) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathLeft:
                    return "左のパスで移動";
                case MsoAnimEffect.msoAnimEffectPathLoopdeLoop:
                    return "ループ パスで移動";
                case MsoAnimEffect.msoAnimEffectPathNeutron:
                    return "ニュートロン パスで移動";
                case MsoAnimEffect.msoAnimEffectPathOctagon:
                    return "八角形パスで移動";
                case MsoAnimEffect.msoAnimEffectPathParallelogram:
                    return "平行四辺形パスで移動";
                case MsoAnimEffect.msoAnimEffectPathPeanut:
                    return "ピーナッツ パスで移動";
                case MsoAnimEffect.msoAnimEffectPathPentagon:
                    return "五角形パスで移動";
                case MsoAnimEffect.msoAnimEffectPathPlus:
                    return "プラスのパスで移動";
                case MsoAnimEffect.msoAnimEffectPathPointyStar:
                    return "星 (シャープ) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathRight:
                    return "右のパスで移動";
                case MsoAnimEffect.msoAnimEffectPathRightTriangle:
                    return "直角三角形パスで移動";
                case MsoAnimEffect.msoAnimEffectPathSCurve1:
                    return "カーブ S 型 (1) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathSCurve2:
                    return "カーブ S 型 (2) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathSineWave:
                    return "波線 (正弦曲線) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathSpiralLeft:
                    return "スパイラル (左) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathSpiralRight:
                    return "スパイラル (右) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathSpring:
                    return "スプリング パスで移動";
                case MsoAnimEffect.msoAnimEffectPathSquare:
                    return "四角形パスで移動";
                case MsoAnimEffect.msoAnimEffectPathStairsDown:
                    return "ステップダウン パスで移動";
                case MsoAnimEffect.msoAnimEffectPathSwoosh:
                    return "スウッシュ パスで移動";
                case MsoAnimEffect.msoAnimEffectPathTeardrop:
                    return "涙のパスで移動";
                case MsoAnimEffect.msoAnimEffectPathTrapezoid:
                    return "台形パスで移動";
                case MsoAnimEffect.msoAnimEffectPathTurnDown:
                    return "ターン (下) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathTurnRight:
                    return "ターン (右) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathTurnUp:
                    return "ターン (上) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathTurnUpRight:
                    return "ターン (右上) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathUp:
                    return "上のパスで移動";
                case MsoAnimEffect.msoAnimEffectPathVerticalFigure8:
                    return "8 の字 (縦) パスで移動";
                case MsoAnimEffect.msoAnimEffectPathWave:
                    return "波線パスで移動";
                case MsoAnimEffect.msoAnimEffectPathZigzag:
                    return "ジグザグ パスで移動";
                // The remaining non-path effects, from here through Zoom and including the
                // bookmark case after it, all end in 効果.
                case MsoAnimEffect.msoAnimEffectPeek:
                    return "ピーク効果";
                case MsoAnimEffect.msoAnimEffectPinwheel:
                    return "ピンウィール効果";
                case MsoAnimEffect.msoAnimEffectPlus:
                    return "プラス効果";
                case MsoAnimEffect.msoAnimEffectRandomBars:
                    return "ランダム ストライプ効果";
                // RandomEffects maps to one fixed label like any other member; the method does not
                // work out which effect would actually be chosen.
                case MsoAnimEffect.msoAnimEffectRandomEffects:
                    return "ランダム効果";
                case MsoAnimEffect.msoAnimEffectRiseUp:
                    return "ライズ アップ効果";
                case MsoAnimEffect.msoAnimEffectShimmer:
                    return "シマー効果";
                case MsoAnimEffect.msoAnimEffectSling:
                    return "スリング効果";
                case MsoAnimEffect.msoAnimEffectSpin:
                    return "スピン効果";
                case MsoAnimEffect.msoAnimEffectSpinner:
                    return "スピナー効果";
                case MsoAnimEffect.msoAnimEffectSpiral:
                    return "スパイラル効果";
                case MsoAnimEffect.msoAnimEffectSplit:
                    return "スプリット効果";
                case MsoAnimEffect.msoAnimEffectStretch:
                    return "ストレッチ効果";
                case MsoAnimEffect.msoAnimEffectStretchy:
                    return "ゴム効果";
                case MsoAnimEffect.msoAnimEffectStrips:
                    return "ストリップ効果";
                case MsoAnimEffect.msoAnimEffectStyleEmphasis:
                    return "強調効果";
                case MsoAnimEffect.msoAnimEffectSwish:
                    return "スイッシュ効果";
                case MsoAnimEffect.msoAnimEffectSwivel:
                    return "ターン効果";
                case MsoAnimEffect.msoAnimEffectTeeter:
                    return "シーソー効果";
                case MsoAnimEffect.msoAnimEffectThinLine:
                    return "細線効果";
                case MsoAnimEffect.msoAnimEffectTransparency:
                    return "透過性効果";
                case MsoAnimEffect.msoAnimEffectUnfold:
                    return "アンフォールド効果";
                case MsoAnimEffect.msoAnimEffectVerticalGrow:
                    return "縦に拡大効果";
                case MsoAnimEffect.msoAnimEffectWave:
                    return "ウェーブ効果";
                case MsoAnimEffect.msoAnimEffectWedge:
                    return "くさび形効果";
                case MsoAnimEffect.msoAnimEffectWheel:
                    return "ホイール効果";
                case MsoAnimEffect.msoAnimEffectWhip:
                    return "ホイップ効果";
                case MsoAnimEffect.msoAnimEffectWipe:
                    return "ワイプ効果";
                case MsoAnimEffect.msoAnimEffectZip:
                    return "拡大効果";
                case MsoAnimEffect.msoAnimEffectZoom:
                    return "ズーム効果";
                // This case is placed after Zoom rather than beside the other media cases; because
                // matching is by constant value, moving it would not change any result.
                case MsoAnimEffect.msoAnimEffectMediaPlayFromBookmark:
                    return "メディアのブックマークから再生効果";
                // Any value without a case lands here and gets the same fixed text, so callers
                // cannot tell different unknown values apart from the label alone. To detect this
                // case, they must compare the result with this exact literal.
                default:
                    return "未知のアニメーション効果";
            }
        }
    }
}
