/*
 * Extends DataGrid with two features. Rows whose data item matches a FullRows entry get one cell's
 * content replaced by that entry's template, and the row is kept invisible until this is done.
 * Enter is turned into Tab, and Tab on the last cell of the last row first asks
 * EndOfLineReachedAsync and sends Tab again if it returns false. A change of selected cells
 * scrolls to the selected item, keeps the current column and focuses the first focusable element
 * inside that cell. ApplyCustomTemplate first undoes any earlier replacement in a row, then
 * applies at most one new one.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Shared.Wpf.Components;

/// <summary>
/// Datagrid class wrapper with additional features such as being able to register full row cells (based on conditions)
/// and moving to a new row when being at last cell and pressing tab
/// </summary>
public class EditableDataGrid : DataGrid
{
    #region Properties

    /// <summary>
    /// List of datagrid cells which contain full rows instead of cells
    /// </summary>
    public DataGridFullRowColumnCollection FullRows
    {
        get { return (DataGridFullRowColumnCollection)base.GetValue(FullRowsProperty); }
        set { base.SetValue(FullRowsProperty, value); }
    }

    /// <summary>
    /// Each grid gets its own collection in the constructor unless another one is assigned.
    /// </summary>
    public static readonly DependencyProperty FullRowsProperty =
        DependencyProperty.Register("FullRows", typeof(DataGridFullRowColumnCollection), typeof(EditableDataGrid), new PropertyMetadata(new DataGridFullRowColumnCollection()));

    /// <summary>
    /// Holds the content a cell had before a full-row template replaced it
    /// </summary>
    private static readonly DependencyProperty ReplacedContentProperty =
        DependencyProperty.RegisterAttached("ReplacedContent", typeof(object), typeof(EditableDataGrid));

    #endregion

    #region Delegates

    /// <summary>
    /// Returning true means the handler dealt with the end of the grid, and the grid then sends no
    /// further Tab; returning false lets the Tab go through.
    /// </summary>
    public delegate Task<bool> EndOfLineReachedHandlerAsync();

    #endregion

    #region Events

    public event EndOfLineReachedHandlerAsync? EndOfLineReachedAsync;

    #endregion

    #region Constructors

    static EditableDataGrid()
    {
        // Makes the control look up a style keyed by the EditableDataGrid type instead of using
        // the plain DataGrid style.
        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(EditableDataGrid), new FrameworkPropertyMetadata(typeof(EditableDataGrid)));
    }

    public EditableDataGrid()
    {
        // The metadata default is one collection object shared by every grid, so each instance
        // gets its own here and entries added to one grid's FullRows never show up in another.
        SetCurrentValue(FullRowsProperty, new DataGridFullRowColumnCollection());
    }

    #endregion

    #region Overrides of DataGrid

    protected override void OnLoadingRow(DataGridRowEventArgs e)
    {
        base.OnLoadingRow(e);
        // The row stays at opacity 0 until ApplyCustomTemplate has run, either right away or in
        // Row_Loaded, so it is never shown with its cells not yet replaced.
        e.Row.Opacity = 0;
        if (e.Row.IsLoaded)
        {
            ApplyCustomTemplate(e.Row);
            e.Row.Opacity = 1;
        }
        else
        {
            // A row can pass through here more than once, and removing the handler before adding
            // it keeps it attached only once.
            e.Row.Loaded -= Row_Loaded;
            e.Row.Loaded += Row_Loaded;
        }
    }

    /// <summary>
    /// Create routed event to apply template
    /// </summary>
    private void Row_Loaded(object sender, RoutedEventArgs e)
    {
        if (sender is not DataGridRow row)
        {
            return;
        }
        ApplyCustomTemplate(row);
        row.Opacity = 1;
    }

    /// <summary>
    /// Creates custom template if condition meets and registered
    /// </summary>
    private void ApplyCustomTemplate(DataGridRow row)
    {
        // With no entries, even replacements left from an earlier pass are not restored.
        if (FullRows.Count == 0) return;

        var presenter = FindVisualChild<DataGridCellsPresenter>(row);
        if (presenter is null) return;
        // The cell containers don't exist yet, so a one-time handler waits for
        // ContainersGenerated, removes itself and runs this method again.
        if (presenter.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
        {
            EventHandler? statusChangedHandler = null;
            statusChangedHandler = (s, e) =>
            {
                if (presenter.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                {
                    presenter.ItemContainerGenerator.StatusChanged -= statusChangedHandler;
                    ApplyCustomTemplate(row);
                }
            };
            presenter.ItemContainerGenerator.StatusChanged += statusChangedHandler;
            return;
        }
        var panel = FindVisualChild<DataGridCellsPanel>(row);
        if (panel is null) return;

        // Puts back any content an earlier call swapped out, because the row may now show a
        // different item. ReadLocalValue gives UnsetValue for cells that were never replaced.
        for (int i = 0; i < presenter.Items.Count; i++)
        {
            if (presenter.ItemContainerGenerator.ContainerFromIndex(i) is not DataGridCell replacedCell) continue;
            var original = replacedCell.ReadLocalValue(ReplacedContentProperty);
            if (original == DependencyProperty.UnsetValue) continue;
            replacedCell.Content = original;
            replacedCell.ClearValue(ReplacedContentProperty);
        }
        // The panel's full-row flag is cleared here and set again only if a new entry matches
        // below.
        if (panel is CustomDataGridCellsPanel previousPanel)
        {
            previousPanel.IsFullRow = false;
        }

        // Entries are checked in order and the first match wins because of the break. Values are
        // compared as text, so a property value whose ToString is "Total" matches an entry whose
        // Value prints as "Total".
        foreach (var cell in FullRows)
        {
            // The property is looked up by name on the item's runtime type, and entries naming a
            // property the item lacks are skipped.
            var property = row.DataContext.GetType().GetProperty(cell.Property);
            if (property is null) continue;;
            var value = property.GetValue(row.DataContext);
            if (value is null) continue;
            if (value.ToString()! != cell.Value.ToString()!) continue;

            // ColumnIndex is used as an index into the row's cell containers.
            var dataGridCell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(cell.ColumnIndex);
            if (dataGridCell is null) return;

            FrameworkElement? content = LoadTemplateContent(row.DataContext, dataGridCell, cell.Template);
            if (content is null) return;
            // Saving the old content lets the restore loop above undo the swap on the next call.
            dataGridCell.SetValue(ReplacedContentProperty, dataGridCell.Content);
            dataGridCell.Content = content;
            
            var customPanel = panel as CustomDataGridCellsPanel;
            // If the panel is not a CustomDataGridCellsPanel, the cell keeps the new content but
            // no panel flag is set.
            if (customPanel is null) return;
            customPanel.IsFullRow = true;
            customPanel.FullRowColumnIndex = cell.ColumnIndex;
            break;
        }
    }

    private FrameworkElement? LoadTemplateContent(object dataItem, DataGridCell cell, DataTemplate template)
    {
        if (template is not null)
        {
            ContentPresenter presenter = new ContentPresenter
            {
                ContentTemplate = template, Content = dataItem
            };
            // A Binding with no path binds Content to the presenter's DataContext, so once it sits
            // in the cell it follows the item the row is bound to.
            BindingOperations.SetBinding(presenter, ContentPresenter.ContentProperty, new Binding());
            return presenter;
        }
        return null;
    }

    /// <summary>
    /// Searches depth first and returns the first match in visual-tree order, or null if none.
    /// </summary>
    private T? FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
    {
        if (parent is null) return null;
        int count = VisualTreeHelper.GetChildrenCount(parent);
        for (int i = 0; i < count; i++)
        {
            DependencyObject child = VisualTreeHelper.GetChild(parent, i);
            if (child is T visualChild)
                return visualChild;
            var result = FindVisualChild<T>(child);
            if (result is not null)
                return result;
        }
        return null;
    }

    protected override void OnCurrentCellChanged(EventArgs e)
    {
        base.OnCurrentCellChanged(e);
    }

    protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
    {
        base.OnItemsChanged(e);
    }

    protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
    {
        base.OnItemsSourceChanged(oldValue, newValue);
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        // enter behaves like tab and moves to the next cell in row
        if (e.Key == Key.Enter)
        {
            // Enter is swallowed, and a new Tab PreviewKeyDown with the same device, source and
            // timestamp is pushed through the input system so normal Tab navigation moves to the
            // next cell.
            e.Handled = true;
            var reverseKeyEvent = new KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab)
            {
                RoutedEvent = Keyboard.PreviewKeyDownEvent
            };
            InputManager.Current.ProcessInput(reverseKeyEvent);
            return;
        }
        base.OnPreviewKeyDown(e);
        // tab at the last cell moves to the next row
        if (e.Key == Key.Tab && !e.Handled && IsLastCell())
        {
            e.Handled = true;
            // Marking the Tab handled stops navigation now; the async method decides later whether
            // to send a new Tab.
            HandleEndOfLineAsync(e);
        }
    }


    private async void HandleEndOfLineAsync(KeyEventArgs e)
    {
        bool handled = false;
        if (EndOfLineReachedAsync is not null)
        {
            handled = await EndOfLineReachedAsync();
        }
        if (!handled)
        {
            e.Handled = false;
            // The new Tab comes from this grid's presentation source and is raised as KeyDown
            // rather than PreviewKeyDown, so OnPreviewKeyDown does not catch it again.
            var newEvent = new KeyEventArgs(Keyboard.PrimaryDevice,
                PresentationSource.FromVisual(this), 0, Key.Tab)
            {
                RoutedEvent = Keyboard.KeyDownEvent
            };

            InputManager.Current.ProcessInput(newEvent);
        }
    }

    private bool IsLastCell()
    {
        // is the current cell the last of the datagrid
        var col = CurrentCell.Column;
        var item = CurrentCell.Item;

        // IndexOf gives -1 for an item or column that isn't found. With 5 items and 4 columns, row
        // 4 and column 3 give true. With no items and no columns, -1 equals Count - 1 for both, so
        // the result is also true.
        int rowIndex = Items.IndexOf(item);
        // The position in Columns is used here, not the column's DisplayIndex.
        int colIndex = Columns.IndexOf(col);

        bool isLastRow = rowIndex == Items.Count - 1;
        bool isLastColumn = colIndex == Columns.Count - 1;

        return isLastRow && isLastColumn;
    }

    protected override void OnBeginningEdit(DataGridBeginningEditEventArgs e)
    {
        base.OnBeginningEdit(e);
    }

    /// <summary>
    /// When selecting new cell, focus to that cell
    /// </summary>    
    protected override void OnSelectedCellsChanged(SelectedCellsChangedEventArgs e)
    {
        base.OnSelectedCellsChanged(e);
        if (SelectedItem is null)
        {
            return;
        }
        // Scrolling first lets the row container be created when rows are virtualized, so
        // ContainerFromItem below can find it.
        ScrollIntoView(SelectedItem);
        DataGridRow? row = (DataGridRow)ItemContainerGenerator.ContainerFromItem(SelectedItem);
        if (row is null)
        {
            return;
        }
        var column = CurrentCell.Column;
        if (column is null)
        {
            return;
        }
        // Moves the current cell to the selected item while keeping the column it was in.
        CurrentCell = new DataGridCellInfo(SelectedItem, column);
        var cell = GetCell(row, CurrentColumn);
        if (cell is null)
        {
            return;
        }
        // Deferring to Loaded priority waits until the cell's visual children exist before
        // searching them and moving focus.
        Dispatcher.BeginInvoke(DispatcherPriority.Loaded, () =>
        {
            if (cell is not null)
            {
                var inputElement = FindInputElement(cell);
                if (inputElement is not null)
                {
                    CurrentCell = new DataGridCellInfo(SelectedItem, column);
                    inputElement.Focus();
                }
            }
        });
    }

    /// <summary>
    /// Returns the first focusable element in depth-first order below the parent, or null if none.
    /// </summary>
    private IInputElement? FindInputElement(DependencyObject parent)
    {
        if (parent is null) return null;

        // Returns the first focusable IInputElement found.
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);
            var result = child as IInputElement;
            if (result is not null && result.Focusable)
                return result;
            var searchResult = FindInputElement(child);
            if (searchResult is not null)
                return searchResult;
        }

        return null;
    }

    private DataGridCell? GetCell(DataGridRow row, DataGridColumn column)
    {
        if (row is not null)
        {
            var presenter = FindVisualChild<DataGridCellsPresenter>(row);

            if (presenter is not null)
            {
                // The cell container is looked up by the column's DisplayIndex.
                var cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column.DisplayIndex);
                if (cell is not null)
                    return cell;
            }
        }
        return null;
    }
    #endregion
}
