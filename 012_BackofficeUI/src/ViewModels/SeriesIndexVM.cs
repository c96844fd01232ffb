/*
 * Drives a paged, searchable grid of Series records: it defines the grid columns and holds the
 * page and search state, with commands that open a detail window, delete after confirmation and
 * move between pages. Every load goes through LoadDataAsync, which asks the series service for the
 * page given by CurrentPage, PageSize and SearchQuery, then replaces Items and takes CurrentPage
 * and TotalPages from the result. The navigation commands only change CurrentPage before loading,
 * and the page number in the service's result decides what is shown. Changing the selection
 * re-evaluates whether Edit and Delete can run.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Shared.Wpf;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;
using System.Diagnostics.CodeAnalysis;
using Shared.Common;
using Shared.Interfaces;
using Shared.Wpf.Common;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Interfaces;
using Shared.Client.Enums;
using Backoffice.UI.Views;
using Shared.Events.Interfaces;
using Shared.Events;
using Shared.Services;
using Microsoft.Extensions.Logging;


namespace Backoffice.UI.ViewModels;

public partial class SeriesIndexVM : ObservableObject, IEntityIndexVM<Series>
{
    private readonly IEntityEventStore _entityEventStore;
    private readonly IMessageDialogManager _messageDialogManager;
    private readonly ISeriesService _seriesService;
    private readonly IUIThreadHelper _uiThreadHelper;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(EditCommand))]
    [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
    private Series selectedItem;

    public ObservableCollection<Series> Items { get; } = new ObservableCollection<Series>();
    public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; } 

    public SeriesIndexVM(
        IEntityEventStore entityEventStore,
        IMessageDialogManager messageDialogManager,
        ISeriesService seriesService,
        IUIThreadHelper uiThreadHelper)
    {
        _entityEventStore = entityEventStore;
        _messageDialogManager = messageDialogManager;
        _seriesService = seriesService;
        _uiThreadHelper = uiThreadHelper;

        // Each column binds to a Series property by its nameof name. Width uses grid sizing
        // strings: 100 is fixed, "*" takes the remaining space and "Auto" fits the content.
        ColumnDefinitions = new ObservableCollection<DataGridColumnModel> {
            new TextDataGridColumnModel
            {
                Header = "Código",
                Width = "100",
                Binding = nameof(Series.Code)
            },
            new TextDataGridColumnModel
            {
                Header = "Nome",
                Width = "*",
                Binding = nameof(Series.Name)
            }, new CheckboxDataGridColumnModel{
                Header = "Ativo",
                Width = "Auto",
                Binding = nameof(Series.Active)
            }
        };

        // Any Series change event reloads the current page, so the grid follows edits made in the
        // detail window without reloading after ShowDialog. The handler holds the view model only
        // weakly, so a closed one can be freed.
        var weakSelf = new WeakReference<SeriesIndexVM>(this);
        _entityEventStore.RegisterHandler<EntityChangedEvent<Series>>(evt =>
        {
            if (weakSelf.TryGetTarget(out var self))
            {
                self.SeriesChanged(evt);
            }
        });

        // The first load starts without being awaited, so the constructor returns while Items is
        // still empty.
        LoadDataAsync();
    }

    #region Pagination
    [ObservableProperty] private int currentPage = 1;
    [ObservableProperty] private int totalPages = 1;
    [ObservableProperty] private int pageSize = 1000;
    [ObservableProperty] private string searchQuery = string.Empty;
    #endregion 

    private async Task LoadDataAsync()
    {
        // The fetch and the replacement of Items both run through the UI-thread helper, so the
        // changes to the bound collection are raised on the UI thread.
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            PaginatedResult<Series> result = (await _seriesService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery)); 
            // Items is cleared only after the fetch returns, so a fetch that throws leaves the
            // previous rows in place.
            Items.Clear();
            // The page number in the result replaces the requested one, whatever number was sent,
            // such as -1 from GoLast.
            CurrentPage = result.CurrentPage;
            TotalPages = result.TotalPages;
            foreach (var Series in result.Items)
            {
                Items.Add(Series);
            }
        });
    }

    [RelayCommand(CanExecute = nameof(CanAdd))]
    public async Task Add()
    {
        SeriesDetailWindow window = new SeriesDetailWindow();
        // ShowDialog blocks until the window closes; the awaited completed task adds no further
        // wait.
        window.ShowDialog();
        await Task.CompletedTask;
    }

    protected bool CanAdd() => true;

    [RelayCommand(CanExecute = nameof(CanEdit))]
    public async Task Edit()
    {
        if (SelectedItem == null) return ;
        SeriesDetailWindow window = new SeriesDetailWindow(SelectedItem.Id);
        window.ShowDialog();
        await Task.CompletedTask;
    }

    protected bool CanEdit() => !(SelectedItem == null);

    [RelayCommand(CanExecute = nameof(CanDelete))]
    public async Task Delete()
    {
        // The null check is repeated because the method is public and can be called without going
        // through CanDelete, for example by another command.
        if (SelectedItem == null) return;
        // Any dialog result other than Yes cancels the delete.
        if (_messageDialogManager.Show("Tem a certeza que quer apagar esta serie?", "Confirmação", MessageDialogButton.YesNo, MessageDialogIcon.Question) != MessageDialogResult.Yes)
            return;

        try
        {
            await _seriesService.DeleteAsync(SelectedItem);
        }
        catch (Exception ex)
        {
            // A failed delete shows the exception message and returns before reloading, so the
            // grid keeps its current rows.
            _messageDialogManager.Show("Não foi possível apagar a serie: " + ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            return;
        }
        await LoadDataAsync();
    }

    protected bool CanDelete() => !((SelectedItem == null));


    [RelayCommand]
    public async Task GoFirst()
    {
        CurrentPage = 1;
        await LoadDataAsync();
    }
    [RelayCommand]
    public async Task GoLast()
    {
        // -1 is sent to the service as the page number, and LoadDataAsync then stores the page
        // number the result reports.
        CurrentPage = -1;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoPrevious()
    {
        // The decremented number is sent as it is, and the result's CurrentPage then replaces it.
        CurrentPage--;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoNext()
    {
        CurrentPage++;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoPage(object page)
    {
        // The command parameter must be a boxed int; any other type makes the cast throw
        // InvalidCastException before anything loads.
        CurrentPage = (int)page;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task Refresh()
    {
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GridDoubleClick(Series selectedSeries)
    {
        await Edit();
        await Task.CompletedTask;
    }
    /// <summary>
    /// Reloads the current page with the current search for any Series change event, whatever
    /// entity the event carries.
    /// </summary>
    private void SeriesChanged(EntityChangedEvent<Series> evt)
    {
        LoadDataAsync();
    }

    [RelayCommand]
    public async Task Search()
    {
        await LoadDataAsync();
    }
}
