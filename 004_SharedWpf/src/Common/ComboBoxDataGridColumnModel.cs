/*
 * Describes an editable combo-box DataGrid column and builds it as a DataGridComboBoxColumn, with
 * the two selection bindings created from property paths on the row item.
 */
using System.Windows.Controls;
using System.Windows.Data;

namespace Shared.Wpf.Common;

public class ComboBoxDataGridColumnModel : DataGridColumnModel
{
    public required System.Collections.IEnumerable ItemsSource { get; set; }

    public required string DisplayMemberPath { get; set; }

    /// <summary>
    /// Both selection paths are required and each becomes a Binding, so the chosen item and its
    /// value at SelectedValuePath are both bound to the row item.
    /// </summary>
    public required string SelectedItemBinding { get; set; }

    public required string SelectedValuePath { get; set; }

    public required string SelectedValueBinding { get; set; }

    public override DataGridColumn CreateColumn()
    {
        var column = new DataGridComboBoxColumn
        {
            Header = Header,
            ItemsSource = ItemsSource,
            DisplayMemberPath = DisplayMemberPath,
            SelectedItemBinding = new Binding(SelectedItemBinding),
            SelectedValuePath = SelectedValuePath,
            SelectedValueBinding = new Binding(SelectedValueBinding),
            Width = ConvertToDataGridLength(Width),
            CanUserSort = IsSortable,
            SortMemberPath = SortMemberPath
        };

        return column;
    }
}
