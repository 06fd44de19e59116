/*
 * Snapshot of one PowerPoint animation effect: its shape, start option, name, timing and place in
 * its sequence. Two snapshots are equal when they describe the same effect on the same shape; the
 * position (Index) and SameCount are left out, so an effect read again after others were inserted
 * still matches. SameCount tells equal effects in one sequence apart.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    public class EffectInfo : IEquatable<EffectInfo>
    {
        EffectInfo(Effect effect)
        {
            var type = effect.GetEffectTypeSafe();
            ShapeInfo = ShapeInfoHelper.From(effect.Shape);
            EffectOption = effect.Timing.TriggerType.ToEffectOption();
            Index = effect.Index;
            Name = MsoAnimEffectHelper.ToJapaneseDescription(type);
            IsExit = effect.Exit == MsoTriState.msoTrue;
            IsMediaEffect = (ShapeInfo?.IsMediaShape ?? false)
                            && (type == MsoAnimEffect.msoAnimEffectMediaPlay || type == MsoAnimEffect.msoAnimEffectMediaPlayFromBookmark);
            Timing = new EffectTimingInfo(effect);
        }

        /// <summary>
        /// Returns null for a null effect.
        /// </summary>
        public static EffectInfo CreateInstance(Effect effect)
        {
            return effect == null ? null : new EffectInfo(effect);
        }

        public int SameCount { get; set; }
        public EffectOption EffectOption { get; }
        public ShapeInfo ShapeInfo { get; }
        public int Index { get; }
        public bool IsMediaEffect { get; }
        public bool IsExit { get; }
        public string Name { get; }
        public EffectTimingInfo Timing { get; }

        public bool Equals(EffectInfo other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(ShapeInfo, other.ShapeInfo) && EffectOption == other.EffectOption && Name == other.Name
                   && IsExit == other.IsExit && Equals(Timing, other.Timing);
        }

        public override bool Equals(object obj) => Equals(obj as EffectInfo);

        public override int GetHashCode() => HashCode.Combine(ShapeInfo, EffectOption, Name, IsExit);

        public override string ToString()
        {
            return $"{nameof(Index)}: {Index}, {nameof(Name)}: {Name}, {nameof(EffectOption)}: {EffectOption}, {nameof(SameCount)}: {SameCount}, {nameof(ShapeInfo)}: {ShapeInfo}, {nameof(Timing)}: {Timing}";
        }
    }

    /// <summary>
    /// Orders effects by their position in the sequence; null comes first.
    /// </summary>
    public sealed class EffectInfoIndexComparer : IComparer<EffectInfo>
    {
        public static IComparer<EffectInfo> Instance { get; } = new EffectInfoIndexComparer();

        public int Compare(EffectInfo x, EffectInfo y)
        {
            if (ReferenceEquals(x, y)) return 0;
            if (ReferenceEquals(y, null)) return 1;
            if (ReferenceEquals(x, null)) return -1;

            return x.Index.CompareTo(y.Index);
        }
    }
}
