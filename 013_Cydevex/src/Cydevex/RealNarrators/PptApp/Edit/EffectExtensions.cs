/*
 * Reads an animation effect's type through PowerPoint interop without letting the property's
 * exceptions escape, so callers always get an MsoAnimEffect value.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using NLog;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    /// <summary>
    /// <see cref="Microsoft.Office.Interop.PowerPoint.Effect"/>の拡張メソッドを提供します。
    /// </summary>
    internal static class EffectExtensions
    {
        private static readonly ILogger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// アニメーションの種類を型安全に取得します。
        /// </summary>
        /// <param name="effect"> 取得対象のアニメーション効果の情報 </param>
        /// <returns> <see cref="Effect"/>クラスで何らかの例外がthrowされた場合は、最も一般的で総称的な<see cref="MsoAnimEffect.msoAnimEffectCustom"/>を返します。 </returns>
        public static MsoAnimEffect GetEffectTypeSafe(this Effect effect)
        {
            try
            {
                // Any exception from this COM property read is caught below instead of reaching
                // the caller.
                return effect.EffectType;
            }
            catch (Exception e)
            {
                // This is logged at Info level and swallowed, so callers cannot tell a real custom
                // effect from a failed read.
                _logger.Info(e, "Effectクラス{0}において未知のEffectTypeが検出されました。", effect);
                return MsoAnimEffect.msoAnimEffectCustom;
            }
        }
    }
}
