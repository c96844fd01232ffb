/*
 * Modal dialog for a product packaging line. It takes a list of excluded product ids and an
 * optional line, passes both to its view model, and copies the view model's RequestClose outcome
 * into Result and DialogResult.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Backoffice.UI.Views
{
    public partial class ProductPackagingLineDetailDialog : BackofficeWindow
    {
        public ProductPackagingLine? Result = null;

        private readonly ProductPackagingLineDetailVM _viewModel;

        public ProductPackagingLineDetailDialog(
            List<Guid> excludedProductIds,
            ProductPackagingLine? productPackagingLine = null)
        {
            InitializeComponent();

            // The excluded id list is handed to the view model as given. Its use is up to the view
            // model.
            _viewModel = new ProductPackagingLineDetailVM(excludedProductIds, productPackagingLine);
            DataContext = _viewModel;

            _viewModel.RequestClose += ViewModel_RequestClose;
        }

        private void ViewModel_RequestClose(bool hasResult, ProductPackagingLine? result)
        {
            this.Result = result;
            this.DialogResult = hasResult;
        }
    }
}
