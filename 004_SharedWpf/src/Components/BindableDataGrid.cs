/*
 * Lets a view model supply DataGrid columns through a bindable collection of column models instead
 * of the read-only Columns property. Assigning BindableColumns rebuilds Columns by calling
 * CreateColumn on each model in order.
 */
using Shared.Wpf.Common;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Shared.Wpf.Components
{
    public class BindableDataGrid : DataGrid
    {
        public static readonly DependencyProperty BindableColumnsProperty =
            DependencyProperty.Register(
                nameof(BindableColumns), typeof(ObservableCollection<DataGridColumnModel>),
                typeof(BindableDataGrid), new PropertyMetadata(null, OnBindableColumnsChanged));

        public ObservableCollection<DataGridColumnModel> BindableColumns
        {
            get => (ObservableCollection<DataGridColumnModel>)GetValue(BindableColumnsProperty);
            set => SetValue(BindableColumnsProperty, value);
        }

        static BindableDataGrid()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BindableDataGrid), new FrameworkPropertyMetadata(typeof(BindableDataGrid)));
        }

        public BindableDataGrid()
        {
            // Assigning an empty collection fires the change callback, which clears Columns.
            BindableColumns = [];
            Columns.Clear();  // Make sure Columns are cleared
        }

        private static void OnBindableColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only assigning a different collection rebuilds the columns; the callback does not
            // subscribe to changes inside the collection. A null value leaves the current columns
            // in place.
            if (d is BindableDataGrid dataGrid && e.NewValue is ObservableCollection<DataGridColumnModel> newColumns)
            {
                // Clear existing columns
                dataGrid.Columns.Clear();

                // Add new columns
                foreach (var column in newColumns)
                {
                    dataGrid.Columns.Add(column.CreateColumn());
                }
            }
        }
    }
}
