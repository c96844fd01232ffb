using CommunityToolkit.Mvvm.Input;
using Shared.Wpf.Common;
using System.Collections.ObjectModel;

namespace Backoffice.UI.ViewModels;

/// <summary>
/// What every index view model offers the index windows and EntityIndexControl: the grid's
/// columns, paging, the search text and the list commands. T names the entity listed; the rows
/// (Items) and the selection are each view model's own, as some list models of T.
/// </summary>
public interface IEntityIndexVM<T>
{
    ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }
    int CurrentPage { get; set; }
    int TotalPages { get; set; }
    int PageSize { get; set; }
    string? SearchQuery { get; set; }

    IAsyncRelayCommand AddCommand { get; }
    IAsyncRelayCommand EditCommand { get; }
    IAsyncRelayCommand DeleteCommand { get; }
    IAsyncRelayCommand RefreshCommand { get; }
    IAsyncRelayCommand SearchCommand { get; }
    IAsyncRelayCommand GoFirstCommand { get; }
    IAsyncRelayCommand GoPreviousCommand { get; }
    IAsyncRelayCommand GoNextCommand { get; }
    IAsyncRelayCommand GoLastCommand { get; }
    IAsyncRelayCommand<object> GoPageCommand { get; }
}
