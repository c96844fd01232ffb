/*
 * Hosts the pack spec detail editor, built from an optional id, and passes double-clicks on data
 * grid rows to the view model's HandleGridDoubleClickCommand. Cancel closes the window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;

namespace Backoffice.UI.Views
{
    public partial class PackSpecDetailWindow : BackofficeWindow
    {
        private readonly PackSpecDetailVM _viewModel;

        public PackSpecDetailWindow(
            Guid? packSpecDetailId = null)
        {
            InitializeComponent();

            _viewModel = new PackSpecDetailVM(packSpecDetailId);
            DataContext = _viewModel;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {

        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Check if click was on a row
            var source = e.OriginalSource as DependencyObject;
            // Walks up the visual tree from the clicked element until it reaches a DataGridRow or
            // the root. A click on a header or on empty grid space finds no row and does nothing.
            while (source != null && !(source is DataGridRow))
            {
                source = System.Windows.Media.VisualTreeHelper.GetParent(source);
            }

            if (source is DataGridRow row)
            {
                var item = row.Item;
                // The command receives null as its parameter, not the clicked row.
                _viewModel.HandleGridDoubleClickCommand.Execute(null);
            }
        }
    }
}
