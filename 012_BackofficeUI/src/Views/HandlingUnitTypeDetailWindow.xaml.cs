/*
 * Hosts the detail editor for a handling unit type. The constructor builds a view model from an
 * optional id and binds it as the DataContext, and the Cancel button closes the window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Wpf.Common;

namespace Backoffice.UI.Views
{
    public partial class HandlingUnitTypeDetailWindow : BackofficeWindow
    {   
        private readonly HandlingUnitTypeDetailVM _viewModel;

        public HandlingUnitTypeDetailWindow(
            Guid? handlingUnitId = null)
        {
            InitializeComponent();

            // The id, null by default, is passed to the view model unchanged.
            _viewModel = new HandlingUnitTypeDetailVM(handlingUnitId);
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
