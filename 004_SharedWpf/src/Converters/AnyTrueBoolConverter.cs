using System;
using System.Linq;
using System.Windows.Data;

namespace Shared.Wpf.Converters;

/// <summary>
/// Returns true when at least one bound value is the boolean true. An empty array gives false, and
/// nulls or other types never count.
/// </summary>
public class AnyTrueBoolConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return values.Any(v => v is true);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
