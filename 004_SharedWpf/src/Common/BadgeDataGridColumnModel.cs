/*
 * Describes a DataGrid column whose cells show a bound value as centred text inside a rounded,
 * padded badge, and builds it as a DataGridTemplateColumn. The cell template is assembled in code
 * from element factories. It is a Border whose background is bound to a row property or falls back
 * to red, wrapping a TextBlock bound to Binding, with an optional format, foreground colour and
 * font weight.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Shared.Wpf.Common;

public class BadgeDataGridColumnModel : DataGridColumnModel
{
    public required string Binding { get; init; }

    public string StringFormat { get; init; } = string.Empty;

    /// <summary>
    /// This is a property path on the row item that supplies the badge brush, not a colour, and
    /// when left empty the badge is red.
    /// </summary>
    public string Background { get; init; } = string.Empty;

    /// <summary>
    /// Unlike Background, this is a literal colour string parsed by ColorConverter, such as "White"
    /// or "#FF000000".
    /// </summary>
    public string Foreground { get; init; } = string.Empty;

    /// <summary>
    /// Parsed by FontWeightConverter, so it takes names such as "Bold" or "SemiBold".
    /// </summary>
    public string FontWeight { get; set; } = string.Empty;

    public CornerRadius CornerRadius { get; set; } = new CornerRadius(10);

    public Thickness Padding { get; set; } = new Thickness(8, 2, 8, 2);

    public double MinWidth { get; set; } = 20;

    public override DataGridColumn CreateColumn()
    {
        return new DataGridTemplateColumn
        {
            Header = Header,
            Width = ConvertToDataGridLength(Width),
            CanUserSort = IsSortable,
            SortMemberPath = SortMemberPath,
            CellTemplate = CreateCellTemplate(),
        };
    }

    private DataTemplate CreateCellTemplate()
    {
        var borderFactory = new FrameworkElementFactory(typeof(Border));
        borderFactory.SetValue(Border.PaddingProperty, Padding);
        borderFactory.SetValue(Border.CornerRadiusProperty, CornerRadius);
        borderFactory.SetValue(FrameworkElement.MinWidthProperty, MinWidth);
        borderFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
        borderFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);

        if (!string.IsNullOrWhiteSpace(Background))
        {
            var backgroundBinding = new Binding(Background);
            borderFactory.SetBinding(Border.BackgroundProperty, backgroundBinding);
        }
        else
        {
            borderFactory.SetValue(Border.BackgroundProperty, Brushes.Red);
        }

        var textBinding = new Binding(Binding);
        // StringFormat is applied only when non-empty; for example, "{0:N0}" shows 1234 as "1,234"
        // under an English culture.
        if (!string.IsNullOrEmpty(StringFormat))
        {
            textBinding.StringFormat = StringFormat;
        }

        var textFactory = new FrameworkElementFactory(typeof(TextBlock));
        textFactory.SetBinding(TextBlock.TextProperty, textBinding);
        textFactory.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Center);
        textFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
        textFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
        if (!string.IsNullOrWhiteSpace(Foreground))
        {
            // The colour is parsed once when the template is built, so an unparsable string throws
            // here rather than in each cell.
            textFactory.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush((Color)ColorConverter.ConvertFromString(Foreground)));
        }

        if (!string.IsNullOrWhiteSpace(FontWeight))
        {
            textFactory.SetValue(TextBlock.FontWeightProperty, (FontWeight)new FontWeightConverter().ConvertFromString(FontWeight)!);
        }

        borderFactory.AppendChild(textFactory);

        var dataTemplate = new DataTemplate();
        dataTemplate.VisualTree = borderFactory;

        return dataTemplate;
    }
}
