using System;
using System.Linq;
using System.Windows.Data;

namespace Shared.Wpf.Converters;

/// <summary>
/// Combines several bound values into one boolean, true only when every value is the boolean true.
/// An empty array gives true, and nulls or non-boolean values count as false.
/// </summary>
public class AllTrueToBoolConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return values.All(v => v is true);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
