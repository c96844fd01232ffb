using System;
using System.Linq;
using System.Windows.Data;

namespace Shared.Wpf.Converters;

/// <summary>
/// Returns true when none of the bound values is the boolean true. An empty array gives true. It is
/// the exact negation of AnyTrueBoolConverter.
/// </summary>
public class AnyTrueBoolNegationConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return !values.Any(v => v is true);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
