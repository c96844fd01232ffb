/*
 * Modal dialog that edits a product packaging, which may be null. The view model's RequestClose
 * hands back a flag and a packaging, stored in DialogResult and Result for the caller.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using System.Windows;

namespace Backoffice.UI.Views
{
    public partial class ProductPackagingDetailDialog : BackofficeWindow
    {
        public ProductPackaging? Result = null;

        private readonly ProductPackagingDetailVM _viewModel;

        public ProductPackagingDetailDialog(
            ProductPackaging? productPackaging = null)
        {
            InitializeComponent();

            _viewModel = new ProductPackagingDetailVM(productPackaging);
            DataContext = _viewModel;

            _viewModel.RequestClose += ViewModel_RequestClose;
        }

        private void ViewModel_RequestClose(bool hasResult, ProductPackaging? result)
        {
            this.Result = result;
            // Setting DialogResult closes a window shown with ShowDialog.
            this.DialogResult = hasResult;
        }

    }
}
