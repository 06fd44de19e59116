/*
 * A block is the run of effects that one click or one "after previous" start sets going, and a
 * slide's animation is the list of its blocks; both are read-only lists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    public class EffectInfoBlock : ReadOnlyCollection<EffectInfo>
    {
        public EffectInfoBlock()
            : base(new List<EffectInfo>())
        {
        }

        public EffectInfoBlock(IList<EffectInfo> effects)
            : base(effects)
        {
        }
    }

    public class EffectInfoBlockCollection : ReadOnlyCollection<EffectInfoBlock>
    {
        public EffectInfoBlockCollection(IList<EffectInfoBlock> blocks)
            : base(blocks)
        {
        }
    }
}
