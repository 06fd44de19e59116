/*
 * The Hitachi engine's sentence-end pause levels (HitachiVoiceSettings.HitachiEndPause, passed to
 * the engine's SetEndPause): the levels offered in the voice settings and the pause each one
 * stands for, as shown beside the choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.Voices.Hitachi
{
    internal static class HitachiEndPause
    {
        /// <summary>Length of the pause per level.</summary>
        private static readonly TimeSpan Step = TimeSpan.FromMilliseconds(200);

        /// <summary>The levels 0 to 9 (the engine keeps one pause parameter per level).</summary>
        public static IList<int> Values { get; } = Enumerable.Range(0, 10).ToList();

        public static TimeSpan ToSpan(int value)
        {
            return TimeSpan.FromTicks(Step.Ticks * value);
        }
    }
}
