/*
 * Clamps speed to 0–9, then reverses it: 2 gives 7, and 15 gives 0.
 */
namespace Cydevex.RealNarrators.Voices.Hitachi
{
    class HitachiValueFixer
    {
        public static int FixSpeedValue(int origVs)
        {
            if (origVs > 9) { origVs = 9; }
            if (origVs < 0) { origVs = 0; }
            return 9 - origVs;
        }
    }
}
