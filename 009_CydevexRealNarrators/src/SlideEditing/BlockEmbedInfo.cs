/*
 * Pairs an effect block with the narration reading infos to embed into it. It also holds the
 * option for how the effect behaves when its time is stretched.
 */
using System.Collections.Generic;
using System.Linq;

using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.TextProcessing;

namespace Cydevex.RealNarrators.SlideEditing
{
    public class BlockEmbedInfo
    {
        public BlockEmbedInfo(
            EffectInfoBlock target,
            EffectOption option,
            IReadOnlyList<IReadingInfo> narration)
        {
            Target = target;
            Option = option;
            Narration = narration;
        }

        public EffectInfoBlock Target { get; }

        /// <summary>
        /// エフェクト時間拡張時の挙動
        /// </summary>
        public EffectOption Option { get; }

        public IReadOnlyList<IReadingInfo> Narration { get; }

        /// <summary>
        /// Any and IsEmpty are opposites, and both treat a null Narration as holding nothing.
        /// </summary>
        public bool Any() => Narration?.Any() == true;

        public bool IsEmpty() => (Narration is null) || Narration.IsEmpty();

        /// <summary>
        /// 伸長対象を取得する。
        /// </summary>
        /// <returns></returns>
        public EffectInfo GetRealTarget() => Target.LastOrDefault();

        /// <summary>
        /// First and GetRealTarget both return null for an empty block, such as the before and
        /// after blocks built by EmbedInfoFactory.
        /// </summary>
        public EffectInfo First() => Target.FirstOrDefault();
    }
}
