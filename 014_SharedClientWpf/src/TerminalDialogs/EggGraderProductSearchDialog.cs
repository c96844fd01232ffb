/*
 * Shows a terminal dialog for searching egg grader products and returns the picked product once
 * the view model asks to close.
 */
using Shared.Wpf.Components;
using Shared.Client.ViewModels;
using Shared.Data.Entities;

namespace Shared.Client.Wpf.TerminalDialogs;

public partial class EggGraderProductSearchDialog : TerminalDialog
{
    public EggGraderProduct Result;

    public EggGraderProductSearchDialog(string[]? includes = null)
    {
        var viewModel = new EggGraderProductSearchViewModel(includes);
        DataContext = viewModel;

        viewModel.RequestClose += ViewModel_RequestClose;

        InitializeComponent();
    }

    private void ViewModel_RequestClose(bool hasResult, EggGraderProduct? result)
    {
        Result = result;
        // Result is set before DialogResult because setting DialogResult closes the modal window,
        // and callers read Result after ShowDialog returns.
        DialogResult = hasResult;
    }
}
