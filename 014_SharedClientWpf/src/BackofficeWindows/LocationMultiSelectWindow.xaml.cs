using Shared.Client.Wpf.Common;
using Shared.Client.Wpf.ViewModels;
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Client.Wpf.BackofficeWindows;

/// <summary>
/// Lets the user tick several locations that match the filter; Result holds them after ShowDialog
/// returns true.
/// </summary>
public partial class LocationMultiSelectWindow : BackofficeWindow
{
    public List<Location>? Result { get; private set; }

    public LocationMultiSelectWindow(LocationFilter? filter = null, string[]? includes = null)
    {
        var viewModel = new LocationMultiselectVM(filter, includes);
        viewModel.RequestClose += ViewModel_RequestClose;
        DataContext = viewModel;
        InitializeComponent();
    }

    private void ViewModel_RequestClose(bool hasResult, List<Location> result)
    {
        // Result is set first: setting DialogResult closes the window and the caller reads Result.
        Result = result;
        DialogResult = hasResult;
    }
}
