/*
 * Shows a terminal dialog bound to the given view model and ends it when the view model raises
 * RequestClose, keeping the chosen egg source in Result.
 */
using Data.Entities.Models;
using Shared.Client.ViewModels;
using Shared.Wpf.Components;
namespace Shared.Client.Wpf.TerminalDialogs
{
    public partial class ProductionEggLotSelectionDialog : TerminalDialog
    {
        public EggSource Result { get; set; }
        public ProductionEggLotSelectionDialog(ProductionEggLotSelectionViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.RequestClose += ViewModel_RequestClose;
        }

        private void ViewModel_RequestClose(bool hasResult, EggSource result)
        {
            // Result is assigned before DialogResult so the value is in place when the caller
            // reads it.
            Result = result;
            DialogResult = hasResult;
        }
    }
}
