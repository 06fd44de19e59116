/*
 * Builds a read-only record of one slide text box, either copied from a ShapeTextInfo along with
 * its index and input command, or from given values with zero coordinates and no command. Position
 * is the straight-line distance of the box's left-top corner from the origin.
 */
using Cydevex.RealNarrators.PptApp.Edit;
using System;
using System.Windows.Input;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    class SlideTextBoxViewModel
    {
        public SlideTextBoxViewModel(ShapeTextInfo shapeTextInfo, int index, ICommand input)
        {
            var s = shapeTextInfo;

            this.Text = s.ShapeTextBoxInfo.Text;
            // When EffectInfo is null, the effect index falls back to 0.
            this.EffectIndex = s.EffectInfo?.Index ?? 0;
            this.Left = s.ShapeTextBoxInfo.Left;
            this.Top = s.ShapeTextBoxInfo.Top;
            // Example: Left 3 and Top 4 give Position sqrt(9 + 16) = 5.
            this.Position = Math.Sqrt(Math.Pow(s.ShapeTextBoxInfo.Left, 2) + Math.Pow(s.ShapeTextBoxInfo.Top, 2));
            this.ZOrder = s.ShapeInfo.ZOrderPosition;
            this.Index = index;
            this.Input = input;
        }

        public SlideTextBoxViewModel(string text, int effectIndex, double position, int zOrder, int index)
        {
            this.Text = text;
            this.EffectIndex = effectIndex;
            this.Left = 0.0d;
            this.Top = 0.0d;
            this.Position = position;
            this.ZOrder = zOrder;
            this.Index = index;
            // Input is null here; only the first constructor sets a command.
            this.Input = null;
        }

        public int Index { get; }
        public string Text { get; }
        public int EffectIndex { get; }
        public double Left { get; }
        public double Top { get; }
        public double Position { get; }
        public int ZOrder { get; }
        public ICommand Input { get; }
    }
}
