/*
 * Shows the detail view for a given lot and closes itself when the view model raises RequestClose,
 * so the view model can end the window without holding a reference to it.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using System.Windows;

namespace Backoffice.UI.Views
{
    public partial class LotDetailWindow : BackofficeWindow
    {
        private readonly LotDetailVM _viewModel;

        public LotDetailWindow(
            Lot lot)
        {
            InitializeComponent();

            _viewModel = new LotDetailVM(lot);
            DataContext = _viewModel;

            _viewModel.RequestClose += _viewModel_RequestClose;
        }

        private void _viewModel_RequestClose()
        {
            this.Close();
        }
    }
}
