/*
 * Hosts a data grid that does not sort itself but hands sorting to the view model. A header click
 * flips the column's direction and sends the column's sort path and new direction to a SortCommand
 * found on the DataContext. FilterContent carries any content from the host and defaults to null.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Backoffice.UI.UserControls;

public partial class EntityIndexControl : UserControl
{
    public static readonly DependencyProperty FilterContentProperty =
    DependencyProperty.Register(
        nameof(FilterContent),
        typeof(object),
        typeof(EntityIndexControl),
        new PropertyMetadata(null));

    public object FilterContent
    {
        get => GetValue(FilterContentProperty);
        set => SetValue(FilterContentProperty, value);
    }

    public EntityIndexControl() => InitializeComponent();

    private void dataGrid_Sorting(object sender, DataGridSortingEventArgs e)
    {
        // Prevent built-in sort
        e.Handled = true;

        if (DataContext is null)
            return;

        // Find SortCommand on bound ViewModel
        var vm = DataContext?.GetType().GetProperty("SortCommand")?.GetValue(DataContext);
        // Found by name through reflection, so any DataContext with a public ICommand property
        // named SortCommand works; otherwise the click does nothing.
        if (vm is not ICommand cmd)
            return;

        var property = e.Column.SortMemberPath;

        // flip direction for UI
        var direction =
            e.Column.SortDirection == ListSortDirection.Ascending
                ? ListSortDirection.Descending
                : ListSortDirection.Ascending;

        // An unsorted column (null) becomes Ascending, Ascending becomes Descending, and
        // Descending becomes Ascending; the header glyph changes before the command runs.
        e.Column.SortDirection = direction;

        // The command receives a value tuple of (string, ListSortDirection), for example ("Name",
        // Ascending).
        var arg = (property, direction);

        try
        {
            if (cmd.CanExecute(arg))
                cmd.Execute(arg);
        }
        catch
        {
            // swallow silently
        }
    }
}
