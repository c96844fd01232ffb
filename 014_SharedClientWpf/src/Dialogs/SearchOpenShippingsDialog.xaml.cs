/*
 * Wraps a search view model in a modal dialog: the view model raises RequestClose, and the handler
 * stores the chosen document and sets DialogResult, which ends ShowDialog.
 */
using System.Windows.Markup;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Client.Interfaces;
using Shared.Client.ViewModels;
using Shared.Data.Entities;
using Shared.Wpf.Components;

namespace Shared.Client.Wpf.Dialogs;

[ObservableObject]
public partial class SearchOpenShippingsDialog : TerminalDialog, IComponentConnector, ISearchOpenShippingsDialog
{
    public Document? Result { get; set; }
    
    public SearchOpenShippingsDialog(SearchOpenShippingsDialogViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
        
        viewModel.RequestClose += ViewModel_RequestClose;
    }

    private void ViewModel_RequestClose(bool hasResult, Document? document)
    {
        // Assigned before DialogResult so Result already holds the document when ShowDialog
        // returns to the caller.
        Result = document;
        DialogResult = hasResult;
    }
    
    bool? ISearchOpenShippingsDialog.ShowDialog() => base.ShowDialog();
}
