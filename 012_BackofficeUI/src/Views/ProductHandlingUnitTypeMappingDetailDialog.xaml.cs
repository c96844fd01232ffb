/*
 * Modal dialog for a product-to-handling-unit-type mapping, which may be null. The view model
 * reports the outcome through RequestClose, and the dialog copies it to Result and DialogResult,
 * which ends ShowDialog.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using System.Windows;

namespace Backoffice.UI.Views
{
    public partial class ProductHandlingUnitTypeMappingDetailDialog : BackofficeWindow
    {
        /// <summary>
        /// Stays null until the view model raises RequestClose.
        /// </summary>
        public ProductHandlingUnitTypeMapping? Result = null;

        private readonly ProductHandlingUnitTypeMappingDetailVM _viewModel;

        public ProductHandlingUnitTypeMappingDetailDialog(
            ProductHandlingUnitTypeMapping? productHandlingUnitTypeMapping = null)
        {
            InitializeComponent();

            _viewModel = new ProductHandlingUnitTypeMappingDetailVM(productHandlingUnitTypeMapping);
            DataContext = _viewModel;

            _viewModel.RequestClose += ViewModel_RequestClose;
        }

        private void ViewModel_RequestClose(bool hasResult, ProductHandlingUnitTypeMapping? result)
        {
            this.Result = result;
            this.DialogResult = hasResult;
        }
    }
}
