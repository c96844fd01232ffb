/*
 * Hosts the location detail editor. The constructor creates a view model from an optional id and
 * binds it as the DataContext, and the Cancel button closes the window.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using System;
using System.ComponentModel;
using System.Windows;

namespace Backoffice.UI.Views
{
    public partial class LocationDetailWindow : BackofficeWindow
    {
        private readonly LocationDetailVM _viewModel;

        public LocationDetailWindow(
            Guid? id = null)
        {
            InitializeComponent();

            // The id, null by default, goes to the view model as is.
            _viewModel = new LocationDetailVM(id);
            DataContext = _viewModel;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {

        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
