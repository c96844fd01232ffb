/*
 * Produces a darker copy of a solid brush by scaling its HSL lightness by 0.8 using the Unicolour
 * library, keeping hue and saturation. Any other input returns UnsetValue, so the binding falls
 * back as if it had no value. It is one-way only.
 */
using Wacton.Unicolour;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Shared.Wpf.Converters
{
    public class DarkenColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SolidColorBrush brush)
            {
                var color = brush.Color;
                var unicolour = new Unicolour(ColourSpace.Rgb255, color.R, color.G, color.B);
                var hsl = unicolour.Hsl;
                // Example: a lightness of 0.5 becomes 0.4; black stays black, and white loses a
                // fifth of its lightness.
                var newLightnessHsl = new Unicolour(ColourSpace.Hsl, hsl.H, hsl.S, hsl.L * 0.8);
                var newRgb = newLightnessHsl.Rgb;
                var newColor = Color.FromRgb((byte)newRgb.Byte255.R, (byte)newRgb.Byte255.G, (byte)newRgb.Byte255.B);
                return new SolidColorBrush(newColor);
            }
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("ConvertBack is not implemented.");
        }
    }
}
