/*
 * Lets a user search employees and pick one. Each navigation command first sets CurrentPage, then
 * calls LoadDataAsync, which queries the employee service and replaces Items, CurrentPage and
 * TotalPages from the result. Employee change events start the same reload. The outcome is
 * reported through RequestClose.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.Collections.ObjectModel;

namespace Backoffice.UI.ViewModels;

public partial class EmployeeSearchVM : ObservableObject
{
    /// <summary>
    /// Raised with (false, null) on cancel and (true, the selected employee) on confirm. The
    /// constructor also subscribes to it to stop event-driven reloads.
    /// </summary>
    public event Action<bool, Employee?>? RequestClose;

    private readonly IEmployeeService _employeeService;
    private readonly IEntityEventStore _entityEventStore;
    private readonly IUIThreadHelper _uiThreadHelper;

    public ObservableCollection<Employee> Items { get; } = [];

    [ObservableProperty]
    private int currentPage = 1;

    [ObservableProperty]
    private int totalPages = 1;

    [ObservableProperty]
    private int pageSize = 1000;

    [ObservableProperty]
    private string searchQuery = string.Empty;

    [ObservableProperty]
    private Employee? selectedItem;

    public EmployeeSearchVM(IEmployeeService employeeService, IEntityEventStore entityEventStore, IUIThreadHelper uiThreadHelper)
    {
        _employeeService = employeeService;
        _entityEventStore = entityEventStore;
        _uiThreadHelper = uiThreadHelper;

        // Any employee change reloads with the current page and query. The returned task is
        // discarded. The handler holds the view model only weakly and does nothing once it has
        // asked to close.
        var weakSelf = new WeakReference<EmployeeSearchVM>(this);
        var closed = false;
        RequestClose += (_, _) => closed = true;
        _entityEventStore.RegisterHandler<EntityChangedEvent<Employee>>(evt =>
        {
            if (!closed && weakSelf.TryGetTarget(out var self))
            {
                self.LoadDataAsync();
            }
        });

        LoadDataAsync();
    }

    /// <summary>
    /// The fetch and all updates run inside the UI-thread delegate, so the bound collection is
    /// changed only there. CurrentPage is overwritten with the page the result reports, so whatever
    /// number was requested is replaced by the service's answer.
    /// </summary>
    private async Task LoadDataAsync()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            var result = await _employeeService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery);

            Items.Clear();
            CurrentPage = result.CurrentPage;
            TotalPages = result.TotalPages;

            foreach (var item in result.Items)
            {
                Items.Add(item);
            }
        });
    }

    [RelayCommand]
    public async Task Cancel()
    {
        RequestClose?.Invoke(false, null);
        await Task.CompletedTask;
    }

    [RelayCommand]
    public async Task Confirm()
    {
        // With no selection this returns without raising RequestClose, so the view stays open.
        if (SelectedItem == null)
        {
            return;
        }

        RequestClose?.Invoke(true, SelectedItem);
        await Task.CompletedTask;
    }

    [RelayCommand]
    public async Task GoFirst()
    {
        CurrentPage = 1;

        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoLast()
    {
        // Sends -1 to the service as it stands; LoadDataAsync then stores the page the service
        // reports.
        CurrentPage = -1;

        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoPrevious()
    {
        // From page 1 this requests page 0, and the page the service returns is stored back.
        CurrentPage -= 1;

        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoNext()
    {
        CurrentPage += 1;

        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoPage(object page)
    {
        // The command parameter must be a boxed int, or the cast throws InvalidCastException.
        CurrentPage = (int)page;

        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task Refresh()
    {
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GridDoubleClick(Employee selectedEmployee)
    {
        // Goes through Confirm, which reads SelectedItem and does nothing when it is null.
        await Confirm();
    }

    [RelayCommand]
    public async Task Search()
    {
        // Reloads with the current page, so a new query keeps the page number it had before.
        await LoadDataAsync();
    }
}
