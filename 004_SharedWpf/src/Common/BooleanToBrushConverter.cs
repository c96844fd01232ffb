/*
 * Binding converter that maps true to TrueBrush and anything else, including false, null or a
 * non-bool value, to FalseBrush, while converting back is not supported.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Shared.Wpf.Common;

public class BooleanToBrushConverter : IValueConverter
{
    public Brush TrueBrush { get; set; } = Brushes.Green;

    public Brush FalseBrush { get; set; } = Brushes.Red;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        bool isConnected = value is bool v && v;
        return isConnected ? TrueBrush : FalseBrush;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
