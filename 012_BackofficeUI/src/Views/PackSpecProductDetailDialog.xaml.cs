/*
 * Modal dialog that edits a pack spec product, which may be null. When the view model raises
 * RequestClose, its flag and product are copied into DialogResult and Result for the caller.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using System.Windows;

namespace Backoffice.UI.Views
{
    public partial class PackSpecProductDetailDialog : BackofficeWindow
    {
        public PackSpecProduct? Result = null;

        private readonly PackSpecProductDetailVM _viewModel;

        public PackSpecProductDetailDialog(
            PackSpecProduct? packSpecProduct = null)
        {
            InitializeComponent();

            _viewModel = new PackSpecProductDetailVM(packSpecProduct);
            DataContext = _viewModel;

            _viewModel.RequestClose += ViewModel_RequestClose;
        }

        private void ViewModel_RequestClose(bool hasResult, PackSpecProduct? result)
        {
            // The caller reads Result after ShowDialog returns, and hasResult, set as
            // DialogResult, closes the modal window.
            this.Result = result;
            this.DialogResult = hasResult;
        }
    }
}
