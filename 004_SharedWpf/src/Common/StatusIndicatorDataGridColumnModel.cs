/*
 * Describes a DataGrid column that shows a coloured dot for each row and builds it as a
 * DataGridTemplateColumn. The dot is an Ellipse whose Fill is bound to a row property through a
 * BooleanToBrushConverter, so true paints ConnectedBrush and any other value paints
 * DisconnectedBrush.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Shared.Wpf.Common;

public class StatusIndicatorDataGridColumnModel : DataGridColumnModel
{
    public required string Binding { get; init; }

    public Brush ConnectedBrush { get; set; } = Brushes.Green;

    public Brush DisconnectedBrush { get; set; } = Brushes.Red;

    /// <summary>
    /// Used for both width and height, so the ellipse is a circle of this diameter in
    /// device-independent units.
    /// </summary>
    public double IndicatorSize { get; set; } = 12;

    public override DataGridColumn CreateColumn()
    {
        return new DataGridTemplateColumn
        {
            Header = Header,
            Width = ConvertToDataGridLength(Width),
            CanUserSort = IsSortable,
            SortMemberPath = SortMemberPath,
            CellTemplate = CreateCellTemplate()
        };
    }

    private DataTemplate CreateCellTemplate()
    {
        var ellipseFactory = new FrameworkElementFactory(typeof(Ellipse));
        ellipseFactory.SetValue(FrameworkElement.WidthProperty, IndicatorSize);
        ellipseFactory.SetValue(FrameworkElement.HeightProperty, IndicatorSize);

        var converter = new BooleanToBrushConverter { TrueBrush = ConnectedBrush, FalseBrush = DisconnectedBrush };
        var binding = new Binding(Binding) { Converter = converter };
        ellipseFactory.SetBinding(Shape.FillProperty, binding);

        var dataTemplate = new DataTemplate();
        dataTemplate.VisualTree = ellipseFactory;
        return dataTemplate;
    }
}
