/*
 * Stacks children top to bottom, each at its own desired size, and shifts them right by a running
 * 20-unit step. Measure and arrange walk the children in the same order with the same shift rule,
 * so the measured size matches where children are placed. Each child after the first whose
 * Rn3BreakBefore value is true adds one step for itself and every child after it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views.Main
{
    public class Rn3AnimationPanel: Panel
    {
        /// <summary>
        /// Defaults to true, so with no value set every child after the first adds a step: three
        /// plain children land at x = 0, 20 and 40.
        /// </summary>
        public static readonly DependencyProperty Rn3BreakBeforeProperty = DependencyProperty.Register("Rn3BreakBefore",
                                                                                                             typeof(bool),
                                                                                                             typeof(Rn3AnimationPanel),
                                                                                                             new UIPropertyMetadata(true));

        public static bool GetRn3BreakBefore(DependencyObject d) => (bool) d.GetValue(Rn3BreakBeforeProperty);

        public static void SetRn3BreakBefore(DependencyObject d, bool value) => d.SetValue(Rn3BreakBeforeProperty, value);

        protected override Size MeasureOverride(Size constraint)
        {
            var col = InternalChildren;
            // With no children the panel asks for no space.
            if (col.Count.Equals(0))
            {
                return new Size();
            }

            double height = 0.0;
            double width = 0.0;

            double extraWidth = 0.0;
            double lastWidth = 0.0;
            for (int i = 0, count = col.Count; i < count; i++)
            {
                var child = col[i];
                if(child == null)
                    continue;

                child.Measure(constraint);

                var breakFg = GetRn3BreakBefore(child);
                // The first child never shifts, even when its flag is true, so the column always
                // starts at x = 0.
                if(i != 0 && breakFg)
                {
                    extraWidth += 20;
                    lastWidth = 0;
                }

                lastWidth = Math.Max(lastWidth, child.DesiredSize.Width);

                // Width is the widest child plus its offset: a 100-wide child at offset 40 needs
                // 140.
                width = Math.Max(width, extraWidth + child.DesiredSize.Width);
                height += child.DesiredSize.Height;
            }
            return new Size(width, height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var col = InternalChildren;
            if (col.Count.Equals(0))
            {
                return new Size();
            }

            double pos_x = 0.0;
            double pos_y = 0.0;
            double lastWidth = 0.0;
            for (int i = 0, count = col.Count; i < count; i++)
            {
                var child = col[i];
                if (child == null)
                    continue;

                var breakFg = GetRn3BreakBefore(child);
                if (i != 0 && breakFg)
                {
                    pos_x += 20;
                    lastWidth = 0;
                }

                // Children keep their desired sizes even when the panel is given less room than it
                // measured.
                child.Arrange(new Rect(new Point(pos_x, pos_y), child.DesiredSize));
                lastWidth = Math.Max(lastWidth, child.DesiredSize.Width);
                pos_y += child.DesiredSize.Height;
            }
            return finalSize;
        }
    }
}
