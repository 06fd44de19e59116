/*
 * A box for a time span in seconds (PresentationSlideShowSettingView "Wait"): Value is typed as
 * seconds, and the Up/Down keys or the mouse wheel add or take one second.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Cydevex.RealNarrators.Views.Main
{
    public class Rn3TimeSpanUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(TimeSpan), typeof(Rn3TimeSpanUpDown),
                new FrameworkPropertyMetadata(TimeSpan.Zero, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((Rn3TimeSpanUpDown)d).ShowValue()));

        public Rn3TimeSpanUpDown()
        {
            MinWidth = 60;
            ShowValue();
        }

        public TimeSpan Value
        {
            get => (TimeSpan)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // Typed text is committed only on focus loss and is parsed in the current culture.
            // Text that doesn't parse, or is negative, leaves Value unchanged, and ShowValue then
            // rewrites the box, so "abc" reverts to the old seconds.
            if (double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out var seconds) && seconds >= 0)
            {
                Value = TimeSpan.FromSeconds(seconds);
            }
            ShowValue();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                // Up adds one second and Down takes one away. Marking the key handled keeps it
                // from reaching the text box's own key handling.
                Step(e.Key == Key.Up ? 1 : -1);
                e.Handled = true;
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            // Any positive Delta counts as one step up, however large it is.
            Step(e.Delta > 0 ? 1 : -1);
            e.Handled = true;
        }

        private void Step(int seconds)
        {
            // Clamps at zero: 0.4 s minus one second gives -0.6 s, which is stored as 0. Stepping
            // starts from Value, so typed text that isn't yet committed is overwritten.
            var value = Value + TimeSpan.FromSeconds(seconds);
            Value = value < TimeSpan.Zero ? TimeSpan.Zero : value;
        }

        private void ShowValue()
        {
            // The 0.### format keeps up to three decimals, so 1.23456 s shows as 1.235 and 2 s
            // shows as 2.
            Text = Value.TotalSeconds.ToString("0.###", CultureInfo.CurrentCulture);
        }
    }
}
