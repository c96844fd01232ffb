using System.Windows.Controls;
using System.Windows.Data;

namespace Shared.Wpf.Common;

/// <summary>
/// Base class for single column definitions.
/// </summary>
public abstract class DataGridColumnModel
{
    /// <summary>
    /// Header Text.
    /// </summary>
    public required string Header { get; init; }

    /// <summary>
    /// Column Width.
    /// </summary>
    public required string Width { get; set; }

    /// <summary>
    /// Column can be sorted.
    /// </summary>
    public bool IsSortable { get; set; } = false;

    /// <summary>
    /// Member path used for sorting.
    /// </summary>
    public string SortMemberPath { get; set; } = string.Empty;

    /// <summary>
    /// Creates the column for the grid.
    /// </summary>
    /// <returns></returns>
    public abstract DataGridColumn CreateColumn();

    /// <summary>
    /// Empty or whitespace gives Auto; "2*" gives 2 star; "*" or "x*" gives 1 star; "120" gives 120
    /// pixels; anything else gives Auto. double.TryParse uses the current culture, so "1.5" can
    /// parse differently where a comma is the decimal separator.
    /// </summary>
    protected static DataGridLength ConvertToDataGridLength(string width)
    {
        if (string.IsNullOrWhiteSpace(width))
            return DataGridLength.Auto;

        // If the string ends with '*', parse as star sizing
        if (width.EndsWith('*'))
        {
            // Try to parse any number before the '*', or default to 1.
            if (double.TryParse(width.Substring(0, width.Length - 1), out double val))
                return new DataGridLength(val, DataGridLengthUnitType.Star);
            else
                return new DataGridLength(1, DataGridLengthUnitType.Star);
        }

        // Try to parse as pixel width
        if (double.TryParse(width, out double pixelWidth))
            return new DataGridLength(pixelWidth);

        // Otherwise, fallback to auto
        return DataGridLength.Auto;
    }

}


/// <summary>
/// Simple column with standard text as a single <see cref="DataGridTextColumn"/>,
/// </summary>
public class TextDataGridColumnModel : DataGridColumnModel
{
    /// <summary>
    /// Binding Property.
    /// </summary>
    public required string Binding { get; init; }

    /// <summary>
    /// String Format.
    /// </summary>
    public string StringFormat { get; init; } = string.Empty;

    /// <summary>
    /// Foreground bound from the view model.
    /// </summary>
    public string Foreground { get; init; } = string.Empty;

    public override DataGridColumn CreateColumn()
    {
        var binding = new Binding(Binding)
        {
            StringFormat = StringFormat
        };

        var column = new DataGridTextColumn
        {
            Header = Header,
            Binding = binding,
            Width = ConvertToDataGridLength(Width),
            CanUserSort = IsSortable,
            SortMemberPath = SortMemberPath
        };

        // Foreground is a binding path on the row's data item, not a colour, so that property must
        // yield a value usable as the TextBlock's Foreground.
        if (!string.IsNullOrWhiteSpace(Foreground))
        {
            // Create an element style that binds the TextBlock.Foreground to our Foreground property.
            var style = new System.Windows.Style(typeof(System.Windows.Controls.TextBlock));
            var foregroundBinding = new Binding(Foreground);
            style.Setters.Add(new Setter(System.Windows.Controls.TextBlock.ForegroundProperty, foregroundBinding));
            // The element style is only set when Foreground is given; otherwise the column keeps
            // its default one.
            column.ElementStyle = style;
        }

        return column;
    }
}


/// <summary>
/// Column using checkboxes.
/// Only used as non editable display of check states.
/// </summary>
public class CheckboxDataGridColumnModel : DataGridColumnModel
{
    /// <summary>
    /// Binding Property.
    /// </summary>
    public required string Binding { get; init; }

    /// <summary>
    /// String Format.
    /// </summary>
    public string StringFormat { get; init; } = string.Empty;

    public override DataGridColumn CreateColumn()
    {
        var binding = new Binding(Binding)
        {
            StringFormat = StringFormat
        };

        // The column does not set IsReadOnly, so whether the checkbox can be edited depends on the
        // grid.
        var column = new DataGridCheckBoxColumn
        {
            Header = Header,
            Binding = binding,
            Width = ConvertToDataGridLength(Width),
            CanUserSort = IsSortable,
            SortMemberPath = SortMemberPath
        };

        return column;
    }

}


/// <summary>
/// Creates the column with boolean to symbol convertion via a template.
/// </summary>
public class BoolSymbolDataGridColumnModel : DataGridColumnModel
{
    /// <summary>
    /// Binding Property.
    /// </summary>
    public required string Binding { get; init; }

    /// <summary>
    /// True symbol as unicode.
    /// Can be set manually or via <see cref="Attributes.IconAttribute"/>-Attribute.
    /// </summary>
    public string TrueSymbol { get; set; } = Attributes.IconAttribute.GetIconUnicode(Enums.FontAwesomeIcon.Check);

    /// <summary>
    /// False symbol as unicode.
    /// Can be set manually or via <see cref="Attributes.IconAttribute"/>-Attribute.
    /// </summary>
    public string FalseSymbol { get; set; } = Attributes.IconAttribute.GetIconUnicode(Enums.FontAwesomeIcon.Xmark);

    /// <summary>
    /// String Format.
    /// </summary>
    public string StringFormat { get; init; } = string.Empty;

    public override DataGridColumn CreateColumn()
    {
        // Create the converter instance and set its Symbol property.
        var converter = new Converters.BooleanToSymbolConverter
        {
            TrueSymbol = this.TrueSymbol,
            FalseSymbol = this.FalseSymbol
        };

        // Create the binding with the format and custom converter.
        var binding = new Binding(Binding)
        {
            StringFormat = StringFormat,
            Converter = converter
        };

        // The library's Generic.xaml is loaded again on each call and must define "FA6Light" as a
        // FontFamily so the symbols render in that font.
        var fontAwesomeDict = new ResourceDictionary
        {
            Source = new Uri("pack://application:,,,/Shared.Wpf;component/Themes/Generic.xaml")
        };

        // Create the DataGridTextColumn and attach the binding.
        var column = new DataGridTextColumn
        {
            Header = Header,
            Binding = binding,
            Width = ConvertToDataGridLength(Width),
            CanUserSort = IsSortable,
            FontFamily = (System.Windows.Media.FontFamily)fontAwesomeDict["FA6Light"],
            SortMemberPath = SortMemberPath
        };

        return column;
    }
}
