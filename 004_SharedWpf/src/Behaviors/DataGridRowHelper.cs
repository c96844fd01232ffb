/*
 * Provides an attached boolean for DataGridRow. Once it is set to true, the row's TreeGridElement
 * data context is replaced with that element's DataItem, both at once and on every later
 * DataContext change, so the row's bindings resolve against the wrapped item rather than the tree
 * wrapper.
 */
using System.Windows;
using System.Windows.Controls;
using Shared.Wpf.Components;

namespace Shared.Wpf.Behaviors;

public static class DataGridRowHelper
{
    public static readonly DependencyProperty BindDataContextProperty =
        DependencyProperty.RegisterAttached(
            "BindDataContext",
            typeof(bool),
            typeof(DataGridRowHelper),
            new PropertyMetadata(false, OnBindDataContextChanged));

    public static bool GetBindDataContext(DependencyObject obj) =>
        (bool)obj.GetValue(BindDataContextProperty);

    public static void SetBindDataContext(DependencyObject obj, bool value) =>
        obj.SetValue(BindDataContextProperty, value);

    private static void OnBindDataContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is DataGridRow row && e.NewValue is true)
        {
            row.DataContextChanged += Row_DataContextChanged;
            UpdateRowDataContext(row);
        }
    }

    private static void Row_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is DataGridRow row)
        {
            UpdateRowDataContext(row);
        }
    }

    private static void UpdateRowDataContext(DataGridRow row)
    {
        // Assigning DataItem raises DataContextChanged again, but the new context is no longer a
        // TreeGridElement unless DataItem itself is one, so the handler does nothing further.
        if (row.DataContext is TreeGridElement treeGridElement)
        {
            row.DataContext = treeGridElement.DataItem;
        }
    }
}
