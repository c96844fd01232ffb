/*
 * Search dialog whose view model gets the series id, supplier id and pre-selection map from the
 * caller, and its other dependencies from the service provider through ActivatorUtilities. When
 * the view model asks to close, the chosen document is stored in Result and DialogResult is set.
 */
using Backoffice.UI.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

///
/// Interaction logic for DocumentRFSearchWindow.xaml
///
public partial class DocumentRFSearchWindow : BackofficeWindow
{
    public Document? Result;

    public DocumentRFSearchWindow(Guid seriesId, Guid supplierId, Dictionary<Guid, List<Guid>>? preSelectedIds)
    {
        InitializeComponent();
        // A null pre-selection map is replaced by an empty dictionary, so the view model always
        // receives a map.
        var viewModel = ActivatorUtilities.CreateInstance<DocumentRFSearchVM>(ServiceLocator.ServiceProvider, seriesId, supplierId, preSelectedIds ?? new Dictionary<Guid, List<Guid>>());
        DataContext = viewModel;
        viewModel.RequestClose += ViewModel_RequestClose;   
    }

    private void ViewModel_RequestClose(bool hasResult, Document? result)
    {
        Result = result;
        DialogResult = hasResult;
    }
}
