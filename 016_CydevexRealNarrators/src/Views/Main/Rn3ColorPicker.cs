/*
 * Keeps a Color dependency property and a row of RGBA sliders in step in both directions. Moving a
 * slider rebuilds the whole colour from all four sliders, with alpha forced to 255 unless UseAlpha
 * is true. Setting Color from outside, or through the SetColor command, pushes its red, green and
 * blue bytes back onto the sliders, and its alpha too when UseAlpha is true. ToHSV converts a
 * colour to a hue in degrees and a saturation and value between 0 and 1.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Cydevex.RealNarrators.Views.Main
{
    public partial class Rn3ColorPicker : UserControl
    {
        /// <summary>
        /// Binds two-way by default, so a bound source receives slider changes without Mode being
        /// set; the default is opaque black.
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(nameof(Color), typeof(Color), typeof(Rn3ColorPicker), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ColorPropertyChangedCallback, CoerceValueCallback));
        public static readonly DependencyProperty UseAlphaProperty = DependencyProperty.Register(nameof(UseAlpha), typeof(bool), typeof(Rn3ColorPicker), new FrameworkPropertyMetadata(false));

        private static object CoerceValueCallback(DependencyObject d, object basevalue)
        {
            if (basevalue is Color color)
            {
                return Color.FromArgb(color.A, color.R, color.G, color.B);
            }

            return basevalue;
        }

        private static void ColorPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is Rn3ColorPicker colorPicker))
            {
                return;
            }


            var oldValue = (Color)e.OldValue;
            var newValue = (Color)e.NewValue;
            // Ends the loop below: each slider assignment raises Slider_ValueChanged, which sets
            // Color again from all the sliders. Re-entry stops once the rebuilt colour equals the
            // stored one.
            if (newValue.Equals(oldValue))
            {
                return;
            }


            // With UseAlpha the alpha comes along, so a colour rebuilt by the slider handler keeps
            // it; without, the handler uses 255.
            if (colorPicker.UseAlpha)
            {
                colorPicker.ASlider.Value = newValue.A;
            }
            colorPicker.RSlider.Value = newValue.R;
            colorPicker.GSlider.Value = newValue.G;
            colorPicker.BSlider.Value = newValue.B;
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public bool UseAlpha
        {
            get => (bool)GetValue(UseAlphaProperty);
            set => SetValue(UseAlphaProperty, value);
        }

        public Rn3ColorPicker()
        {
            InitializeComponent();
            SetColor = new ColorCommand(Execute);
        }

        public ColorCommand SetColor { get; }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (UseAlpha)
            {
                // Convert.ToByte rounds each slider value to a whole number, and the 0 to 255
                // slider range keeps it within a byte.
                Color = Color.FromArgb(Convert.ToByte(ASlider.Value), Convert.ToByte(RSlider.Value), Convert.ToByte(GSlider.Value), Convert.ToByte(BSlider.Value));
            }
            else
            {
                Color = Color.FromArgb(255, Convert.ToByte(RSlider.Value), Convert.ToByte(GSlider.Value), Convert.ToByte(BSlider.Value));
            }
        }

        private void Execute(Color color)
        {
            Color = color;
        }
    }

    public class ColorCommand : ICommand
    {
        private readonly Action<Color> _execute;

        public ColorCommand(Action<Color> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        /// <summary>
        /// Parameters that are not a Color are ignored, and CanExecute is always true.
        /// </summary>
        public void Execute(object parameter)
        {
            if(parameter is Color color )
                _execute(color);
        }
    }

    internal class NamedColor
    {
        public NamedColor(string name, Color color)
        {
            Name = name;
            Color = color;
        }

        public string Name { get; }
        public Color Color { get; }
    }

    public static class ColorExtension
    {
        public static HSVColor ToHSV(this Color c)
        {
            // Channels are scaled to the range 0 to 1, so S and V come out in that range too.
            float r = c.R / 255.0f;
            float g = c.G / 255.0f;
            float b = c.B / 255.0f;

            float[] col3 = new[] {r, g, b};
            var max = col3.Max();
            var min = col3.Min();

            float h;
            // Greys have no hue, so H is 0; white gives S = 0 and V = 1.
            if (max == min)
            {
                h = 0.0f;
            }
            else if (max == r)
            {
                // Red wins ties, and the + 360 and % 360 wrap negative hues: (255,0,128) gives
                // about 329.9, and yellow (255,255,0) gives 60.
                h = (60f * (g - b) / (max - min) + 360f) % 360;
            }
            else if (max == g)
            {
                // Green-led hues fall from 60 to 180 and blue-led hues from 180 to 300, so these
                // branches need no wrap.
                h = 60f * (b - r) / (max - min) + 120f;
            }
            else
            {
                h = 60f * (r - g) / (max - min) + 240f;
            }

            float s;
            // For black, max is 0, so saturation is set to 0 instead of dividing by zero.
            if (max.Equals(0.0f))
            {
                s = 0f;
            }
            else
            {
                s = (max - min) / max;
            }

            var v = max;
            return new HSVColor {H = h, S = s, V = v};
        }
    }
}
