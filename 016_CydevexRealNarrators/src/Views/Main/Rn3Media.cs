/*
 * Picks a position in a media shape (EditBookmarkView): a slider over the media's Length sets
 * MediaPosition, and the button raises Input so that the view inserts a bookmark tag there.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views.Main
{
    public class Rn3Media : UserControl
    {
        /// <summary>
        /// When Length changes, the slider's Maximum follows in seconds; for example, 90.5 s of
        /// media gives a range of 0 to 90.5.
        /// </summary>
        public static readonly DependencyProperty LengthProperty =
            DependencyProperty.Register("Length", typeof(TimeSpan), typeof(Rn3Media),
                new FrameworkPropertyMetadata(TimeSpan.Zero, (d, e) => ((Rn3Media)d).OnLengthChanged()));

        /// <summary>
        /// It binds two-way by default, so positions picked with the slider reach the bound source
        /// without setting Mode=TwoWay in the XAML.
        /// </summary>
        public static readonly DependencyProperty MediaPositionProperty =
            DependencyProperty.Register("MediaPosition", typeof(TimeSpan), typeof(Rn3Media),
                new FrameworkPropertyMetadata(TimeSpan.Zero, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((Rn3Media)d).OnMediaPositionChanged()));

        /// <summary>
        /// Slider values are seconds: SmallChange moves 0.1 s and LargeChange moves 1 s.
        /// </summary>
        private readonly Slider _slider = new Slider { Minimum = 0, SmallChange = 0.1, LargeChange = 1 };
        private readonly TextBlock _position = new TextBlock { Margin = new Thickness(4, 0, 4, 0), VerticalAlignment = VerticalAlignment.Center };

        public Rn3Media()
        {
            var input = new Button { Content = Properties.Resources.EditBookmarkView_ButtonInputBookmarkContentLeft };
            input.Click += (s, e) => Input?.Invoke(this, EventArgs.Empty);
            // The slider and MediaPosition feed each other. Setting the slider back to the value
            // it already holds raises no ValueChanged, so the round trip stops after one pass.
            _slider.ValueChanged += (s, e) => MediaPosition = TimeSpan.FromSeconds(e.NewValue);
            var panel = new DockPanel();
            // The right-docked children are added first, so the button sits at the far right with
            // the time to its left. The slider, added last, fills the rest.
            DockPanel.SetDock(input, Dock.Right);
            DockPanel.SetDock(_position, Dock.Right);
            panel.Children.Add(input);
            panel.Children.Add(_position);
            panel.Children.Add(_slider);
            Content = panel;
            // Shows the initial zero position as 0:00.000.
            OnMediaPositionChanged();
        }

        public event EventHandler Input;

        public TimeSpan Length
        {
            get => (TimeSpan)GetValue(LengthProperty);
            set => SetValue(LengthProperty, value);
        }

        public TimeSpan MediaPosition
        {
            get => (TimeSpan)GetValue(MediaPositionProperty);
            set => SetValue(MediaPositionProperty, value);
        }

        private void OnLengthChanged()
        {
            _slider.Maximum = Length.TotalSeconds;
        }

        private void OnMediaPositionChanged()
        {
            _slider.Value = MediaPosition.TotalSeconds;
            // The m field is only the minutes component, so 75.5 s shows as 1:15.500 and hours are
            // never shown.
            _position.Text = MediaPosition.ToString(@"m\:ss\.fff");
        }
    }
}
