using System;
using System.Globalization;
using System.Windows.Data;

namespace Shared.Wpf.Converters;

/// <summary>
/// Shows TrueSymbol for true and FalseSymbol for anything else, e.g. a check or an x-mark glyph.
/// </summary>
public class BooleanToSymbolConverter : IValueConverter
{
    public string TrueSymbol { get; set; } = string.Empty;

    public string FalseSymbol { get; set; } = string.Empty;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is true ? TrueSymbol : FalseSymbol;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
