/*
 * Shows a dialog whose behaviour lives in the view model it receives. It listens for the view
 * model's RequestClose, keeps the returned document in Result and sets DialogResult from the flag.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.ViewModels;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using Shared.Wpf.Components;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace Shared.Client.Wpf.Dialogs
{
    public partial class DocumentECFulfillmentDialog : TerminalDialog
    {
        public Document Result { get; set; }

        public DocumentECFulfillmentDialog(DocumentECFulfillmentViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;

            viewModel.RequestClose += ViewModel_RequestClose;
        }

        /// <summary>
        /// On a modally shown window, setting DialogResult closes it, so this handler also ends the
        /// dialog.
        /// </summary>
        private void ViewModel_RequestClose(bool hasResult, Document result)
        {
            this.Result = result;
            this.DialogResult = hasResult;
        }
    }
}
