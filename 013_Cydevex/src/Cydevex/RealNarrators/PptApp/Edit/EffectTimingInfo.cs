/*
 * Wraps a PowerPoint animation Effect and reads its timing into TimeSpans, turning endless or
 * invalid float seconds into TimeSpan.MaxValue or zero. The constructor derives the repeated
 * length and the total time once, and reads the text-unit mode and text length once, each with a
 * fallback when the shape has no text. The two Calculate methods then scale a raw text-unit value
 * by that mode and length. Equality compares the timing fields only, so effects with the same
 * timing count as equal.
 */
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    public class EffectTimingInfo : IEquatable<EffectTimingInfo>, IEquatable<Effect>
    {
        /// <summary>
        /// Used only for the reference-identity shortcut in Equals(Effect).
        /// </summary>
        readonly Effect _effect;

        internal EffectTimingInfo(Effect effect)
        {
            _effect = effect;
            // An infinite Duration means the effect runs until interrupted, so the else branch
            // sets sentinel values instead of computing a length.
            if (float.IsInfinity(effect.Timing.Duration) == false)
            {
                Duration = SafeToSeconds(effect.Timing.Duration);
                RepeatDuration = SafeToSeconds(effect.Timing.RepeatDuration);
                RepeatCount = effect.Timing.RepeatCount;
                Delay = SafeToSeconds(effect.Timing.TriggerDelayTime);

                // Example: a 2 s duration repeated 3 times gives 6 s; a RepeatCount of 0 gives 0
                // s.
                var durationEx = Duration.TotalSeconds * effect.Timing.RepeatCount;

                // A positive RepeatDuration caps the repeats: with a 4 s RepeatDuration the 6 s
                // above becomes 4 s.
                if (effect.Timing.RepeatDuration > 0)
                {
                    durationEx = Math.Min(effect.Timing.RepeatDuration, durationEx);
                }

                DurationEx = SafeToSeconds(durationEx);

                IsInfinity = false;

                // With a 1 s trigger delay and the 4 s above, TotalTime is 5 s.
                TotalTime = Delay + DurationEx;
            }
            else
            {
                // MaxValue marks the endless case; CalculatePercentageTextUnitDuration checks for
                // it.
                Duration = TimeSpan.MaxValue;
                RepeatDuration = SafeToSeconds(effect.Timing.RepeatDuration);
                RepeatCount = effect.Timing.RepeatCount;
                Delay = SafeToSeconds(effect.Timing.TriggerDelayTime);
                DurationEx = TimeSpan.MaxValue;
                IsInfinity = true;
                // An endless effect counts as one second toward TotalTime, so adding it to other
                // times cannot overflow.
                TotalTime = TimeSpan.FromSeconds(1);
            }


            TextUnitEffect = EffectInformationTextUnitEffect(effect);
            TextRangeLength = EffectTextRangeLength(effect);
        }

        public TimeSpan Duration { get; }
        public TimeSpan RepeatDuration { get; }
        public int RepeatCount { get; }
        public TimeSpan Delay { get; }
        public TimeSpan DurationEx { get; }

        public bool IsInfinity { get; }

        public TimeSpan TotalTime { get; }
        public MsoAnimTextUnitEffect TextUnitEffect { get; }

        public int TextRangeLength { get; }


        /// <summary>
        /// Compares this instance's stored timing with values recomputed from the other effect's
        /// Timing, using the same capping rule as the constructor.
        /// </summary>
        public bool Equals(Effect other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(_effect, other))
            {
                return true;
            }

            var durationEx = Duration.TotalSeconds * other.Timing.RepeatCount;

            if (other.Timing.RepeatDuration > 0)
            {
                durationEx = Math.Min(other.Timing.RepeatDuration, durationEx);
            }

            if (Duration.Equals(SafeToSeconds(other.Timing.Duration)) &&
                RepeatDuration.Equals(SafeToSeconds(other.Timing.RepeatDuration)) &&
                RepeatCount == other.Timing.RepeatCount &&
                Delay.Equals(SafeToSeconds(other.Timing.TriggerDelayTime)) &&
                DurationEx.Equals(SafeToSeconds(durationEx)))
            {
                return true;
            }

            return false;
        }

        public bool Equals(EffectTimingInfo other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (Duration.Equals(other.Duration) &&
                RepeatDuration.Equals(other.RepeatDuration) &&
                RepeatCount == other.RepeatCount &&
                Delay.Equals(other.Delay) &&
                DurationEx.Equals(other.DurationEx))
            {
                return true;
            }

            return false;
        }

        public static bool operator ==(EffectTimingInfo left, EffectTimingInfo right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(EffectTimingInfo left, EffectTimingInfo right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((EffectTimingInfo) obj);
        }

        /// <summary>
        /// 397 is an odd multiplier that spreads the fields across the hash; unchecked lets the
        /// multiply wrap rather than throw.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Duration.GetHashCode();
                hashCode = (hashCode * 397) ^ RepeatDuration.GetHashCode();
                hashCode = (hashCode * 397) ^ RepeatCount;
                hashCode = (hashCode * 397) ^ Delay.GetHashCode();
                hashCode = (hashCode * 397) ^ DurationEx.GetHashCode();
                hashCode = (hashCode * 397) ^ TotalTime.GetHashCode();

                return hashCode;
            }
        }

        public override string ToString()
        {
            return
                $"{nameof(Duration)}: {Duration}, {nameof(RepeatDuration)}: {RepeatDuration}, {nameof(RepeatCount)}: {RepeatCount}, {nameof(Delay)}: {Delay}, {nameof(DurationEx)}: {DurationEx}, {nameof(TotalTime)}: {TotalTime}";
        }

        /// <summary>
        /// By character, the value is multiplied by the text length; by word, by the text length
        /// divided by 4. Example: value 2 with 10 characters gives 20 by character and 5 by word.
        /// </summary>
        public float CalculateAbsoluteTextUnitDuration(int value)
        {
            switch (TextUnitEffect)
            {
                case MsoAnimTextUnitEffect.msoAnimTextUnitEffectByCharacter:
                    return value * TextRangeLength;
                case MsoAnimTextUnitEffect.msoAnimTextUnitEffectByWord:
                    return value * TextRangeLength / 4f;
                default:
                    return value;
            }
        }

        /// <summary>
        /// Treats value as a fraction of the effect duration in 100000ths, then scales it by the
        /// text unit as above.
        /// </summary>
        public float CalculatePercentageTextUnitDuration(int value)
        {
            // An endless effect uses 0.1 s as its base, since MaxValue seconds would make the
            // result meaningless.
            var effect = Duration == TimeSpan.MaxValue ? 0.1f : (float)Duration.TotalSeconds;

            var valueExactPer100K = value / 100000f;

            // Example: a 2 s duration with value 50000 gives 1.0, and 10.0 by character for 10
            // characters.
            var duration = effect * valueExactPer100K;

            switch (TextUnitEffect)
            {
                case MsoAnimTextUnitEffect.msoAnimTextUnitEffectByCharacter:
                    return duration * TextRangeLength;
                case MsoAnimTextUnitEffect.msoAnimTextUnitEffectByWord:
                    return duration * TextRangeLength / 4f;
                default:
                    return duration;
            }
        }

        /// <summary>
        /// Converts seconds to a TimeSpan without throwing: infinity and values above about
        /// TimeSpan.MaxValue in seconds give MaxValue, while NaN, zero and negative values give
        /// Zero.
        /// </summary>
        static TimeSpan SafeToSeconds(float value)
        {
            if (float.IsInfinity(value))
            {
                return TimeSpan.MaxValue;
            }

            if (float.IsNaN(value))
            {
                return TimeSpan.Zero;
            }

            if (value > 9.223372e+11f)
            {
                return TimeSpan.MaxValue;
            }

            if (value <= 0)
            {
                return TimeSpan.Zero;
            }

            // The catch covers any remaining case that FromSeconds rejects, such as rounding right
            // at the limit.
            try
            {
                return TimeSpan.FromSeconds(value);
            }
            catch
            {
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Double overload for the product computed in the constructor and in Equals(Effect), with
        /// the same limits.
        /// </summary>
        static TimeSpan SafeToSeconds(double value)
        {
            if (double.IsInfinity(value))
            {
                return TimeSpan.MaxValue;
            }

            if (double.IsNaN(value))
            {
                return TimeSpan.Zero;
            }

            if (value > 922337203685)
            {
                return TimeSpan.MaxValue;
            }

            if (value <= 0)
            {
                return TimeSpan.Zero;
            }

            try
            {
                return TimeSpan.FromSeconds(value);
            }
            catch
            {
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Any COM failure, or a shape without text, falls back to by-paragraph, which the
        /// Calculate methods treat as no scaling.
        /// </summary>
        static MsoAnimTextUnitEffect EffectInformationTextUnitEffect(Effect effect)
        {
            try
            {
                if (effect.Shape.TextFrame.HasText == MsoTriState.msoTrue)
                {
                    return effect.EffectInformation.TextUnitEffect;
                }
                return MsoAnimTextUnitEffect.msoAnimTextUnitEffectByParagraph;
            }
            catch (Exception)
            {
                return MsoAnimTextUnitEffect.msoAnimTextUnitEffectByParagraph;
            }
        }

        /// <summary>
        /// Returns 0 when there is no text or the lookup throws, so by-character and by-word
        /// scaling then give zero.
        /// </summary>
        static int EffectTextRangeLength(Effect effect)
        {
            try
            {
                if (effect.Shape.TextFrame.HasText == MsoTriState.msoTrue)
                {
                    return effect.TextRangeLength;
                }

                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
