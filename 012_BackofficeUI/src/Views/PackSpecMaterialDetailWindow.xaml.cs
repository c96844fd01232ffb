/*
 * Modal dialog that edits a pack spec material, which may be null. The view model's RequestClose
 * carries the outcome back to the caller through Result and DialogResult.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using System.Windows;

namespace Backoffice.UI.Views
{
    public partial class PackSpecMaterialDetailWindow : BackofficeWindow
    {
        public PackSpecMaterial? Result = null;

        private readonly PackSpecMaterialDetailVM _viewModel;

        public PackSpecMaterialDetailWindow(
            PackSpecMaterial? packSpecMaterial = null)
        {
            InitializeComponent();

            _viewModel = new PackSpecMaterialDetailVM(packSpecMaterial);
            DataContext = _viewModel;

            _viewModel.RequestClose += ViewModel_RequestClose;
        }

        private void ViewModel_RequestClose(bool hasResult, PackSpecMaterial? result)
        {
            this.Result = result;
            // Setting DialogResult closes a window opened with ShowDialog, and ShowDialog returns
            // this value.
            this.DialogResult = hasResult;
        }        
    }
}
