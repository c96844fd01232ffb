using Shared.Client.Interfaces;
using Shared.Client.ViewModels;
using Shared.Wpf.Components;

namespace Shared.Client.Wpf.Dialogs
{
    /// <summary>
    /// Lists the documents of a day and warehouse and reprints the chosen one, through its view model.
    /// </summary>
    public partial class ReprintDocumentDialog : TerminalDialog, IReprintDocumentDialog
    {
        public ReprintDocumentDialog(ReprintDocumentViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.RequestClose += result => DialogResult = result;
        }
    }
}
