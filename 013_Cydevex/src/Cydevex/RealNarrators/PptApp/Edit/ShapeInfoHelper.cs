/*
 * Builds snapshot types from live interop shapes: ShapeInfo for the shape itself, ShapeTextBoxInfo
 * for its text and where that text sits, and ShapeTextInfo bundling both with the matching
 * EffectInfo. Text boxes can be sorted by the same squared-distance rule used for shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    internal static class ShapeInfoHelper
    {
        public static ShapeInfo From(Shape shape)
        {
            // A null shape gives null instead of an exception.
            if (shape == null) return null;

            return new ShapeInfo(shape.Id, shape.Name, shape.Title, shape.Type, shape.Left, shape.Top, shape.Width, shape.Height, shape.ZOrderPosition);
        }

        public static ShapeTextInfo GetShapeTextInfo(Shape shape, IEnumerable<EffectInfo> effectInfos)
        {
            var shapeInfo = From(shape);
            var shapeTextBoxInfo = GetShapeTextBlockInfo(shape);
            // Takes the first effect whose ShapeInfo equals this snapshot by id, name, title and
            // type; effects without a ShapeInfo are skipped, and the result is null when none
            // match.
            var effectInfo = effectInfos.FirstOrDefault(x => x.ShapeInfo?.Equals(shapeInfo) ?? false);
            return new ShapeTextInfo(shapeInfo, shapeTextBoxInfo, effectInfo);
        }

        public static ShapeTextBoxInfo GetShapeTextBlockInfo(Shape shape)
        {
            if (shape == null) return null;

            // TextFrame2 is only read once HasTextFrame is msoTrue, because && stops at the first
            // false test; shapes without text give null.
            if (shape.HasTextFrame == MsoTriState.msoTrue
                && shape.TextFrame2.HasText == MsoTriState.msoTrue)
            {
                var textRange = shape.TextFrame2.TextRange;
                var text = textRange.Text;
                // Position comes from the text range's bounds, not the shape's Left and Top, so it
                // marks where the text itself begins.
                var left = textRange.BoundLeft;
                var top = textRange.BoundTop;
                return new ShapeTextBoxInfo(text, left, top);
            }

            return null;
        }
    }

    public class ShapeTextBoxInfo
    {
        public ShapeTextBoxInfo(string text, float left, float top)
        {
            Text = text;
            Left = left;
            Top = top;
        }

        public string Text { get; }
        public float Left { get; }
        public float Top { get; }

        public override string ToString()
        {
            return $"{nameof(Text)}: {Text}, {nameof(Left)}: {Left}, {nameof(Top)}: {Top}";
        }
    }

    public sealed class ShapeTextBoxPositionInfoComparer : IComparer<ShapeTextBoxInfo>
    {
        public static IComparer<ShapeTextBoxInfo> Instance = new ShapeTextBoxPositionInfoComparer();

        public int Compare(ShapeTextBoxInfo x, ShapeTextBoxInfo y)
        {
            if (ReferenceEquals(x, y)) return 0;
            if (ReferenceEquals(y, null)) return 1;
            if (ReferenceEquals(x, null)) return -1;

            // Same squared-distance ordering as ShapeInfoPositionComparer, applied to text bounds.
            float xDistance = x.Left * x.Left + x.Top * x.Top;
            float yDistance = y.Left * y.Left + y.Top * y.Top;

            return xDistance.CompareTo(yDistance);
        }
    }

    public class ShapeTextInfo
    {
        /// <summary>
        /// Parts can be null: the text info for shapes without text, the effect info when no effect
        /// matched.
        /// </summary>
        public ShapeTextInfo(ShapeInfo shapeInfo, ShapeTextBoxInfo shapeTextBoxInfo, EffectInfo effectInfo)
        {
            ShapeInfo = shapeInfo;
            ShapeTextBoxInfo = shapeTextBoxInfo;
            EffectInfo = effectInfo;
        }

        public ShapeInfo ShapeInfo { get; }
        public ShapeTextBoxInfo ShapeTextBoxInfo { get; }
        public EffectInfo EffectInfo { get; }
    }
}
