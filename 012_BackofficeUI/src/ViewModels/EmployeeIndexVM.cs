/*
 * Shows a paged, searchable grid of employees and lets the user add, edit and delete them through
 * a detail window and a confirmation dialog. Every load goes through LoadDataAsync. It asks the
 * employee service for the page in CurrentPage, using PageSize and SearchQuery, then refills Items
 * and takes back the page number and page count that the result reports. Navigation, search,
 * refresh, sort and delete first adjust that shared paging state where needed and then reload.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.ImportExport.Services;
using Shared.Interfaces;
using Shared.Wpf.Common;


namespace Backoffice.UI.ViewModels;

public partial class EmployeeIndexVM : BaseEntityIndexVM<Employee>, IEntityIndexVM<Employee>
{
    private readonly IEmployeeService _employeeService;
    private readonly IEntityEventStore _entityEventStore;
    private readonly IMessageDialogManager _messageDialogManager;
    private readonly IUIThreadHelper _uiThreadHelper;

    [ObservableProperty] private ListSortDirection gridSortDirection;
    /// <summary>
    /// Changing the selection re-evaluates CanEdit and CanDelete, so the Edit and Delete buttons
    /// follow it.
    /// </summary>
    [NotifyCanExecuteChangedFor(nameof(EditCommand))]
    [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
    [ObservableProperty]
    private Employee selectedItem;

    public ObservableCollection<Employee> Items { get; }

    public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

    public EmployeeIndexVM(IEntityEventStore entityEventStore,
                           ExportService exportService,
                           ImportService importService,
                           IEmployeeService employeeService, IMessageDialogManager messageDialogManager, IUIThreadHelper uiThreadHelper)
        : base(entityEventStore, exportService, importService, messageDialogManager)
    {
        Items = new ObservableCollection<Employee>();
        // The backing fields are written directly, so no change notifications are raised while the
        // starting state is set: page 1 of 1, up to 1000 rows per page, and an empty search.
        gridSortMemberPath = nameof(Employee.Name);
        currentPage = 1;
        totalPages = 1;
        pageSize = 1000;
        searchQuery = string.Empty;
        _employeeService = employeeService;
        _entityEventStore = entityEventStore;
        _messageDialogManager = messageDialogManager;
        _uiThreadHelper = uiThreadHelper;

        // Each Binding is an Employee property name taken through nameof, so renaming one of those
        // properties keeps the grid bound.
        ColumnDefinitions = new ObservableCollection<DataGridColumnModel>
        {
            new TextDataGridColumnModel
            {
                Header = "Código",
                Width = "75",
                Binding = nameof(Employee.Code)
            },
            new TextDataGridColumnModel
            {
                Header = "Nome",
                Width = "*",
                Binding = nameof(Employee.Name)
            },
            new TextDataGridColumnModel()
            {
                Header = "Email Trabalho",
                Width = "175",
                Binding = nameof(Employee.WorkEmail)
            },
            new BoolSymbolDataGridColumnModel()
            {
                Header = "Ativo",
                Width = "50",
                Binding = nameof(Employee.IsActive)
            },
        };

        // Any change to employee records triggers a full reload of the current page with the
        // current search text. The handler holds the view model only weakly, so a closed one can
        // be freed.
        var weakSelf = new WeakReference<EmployeeIndexVM>(this);
        _entityEventStore.RegisterHandler<EntitiesChangedEvent<Employee>>(evt =>
        {
            if (weakSelf.TryGetTarget(out var self))
            {
                _ = self.LoadDataAsync();
            }
        });

        // The first load starts without being awaited, so the constructor returns before Items is
        // filled.
        _ = LoadDataAsync();
    }

    /// <summary>
    /// The toolkit generates the GridSortMemberPath, CurrentPage, TotalPages, PageSize and
    /// SearchQuery properties from these fields, which the constructor assigns above.
    /// </summary>
    [ObservableProperty] private string gridSortMemberPath;
    [ObservableProperty] private int currentPage;
    [ObservableProperty] private int totalPages;
    [ObservableProperty] private int pageSize;
    [ObservableProperty] private string searchQuery;

    /// <summary>
    /// Load Data async
    /// </summary>
    private async Task LoadDataAsync()
    {
        // The whole load runs through the UI thread helper, so Items, which the grid is bound to,
        // is only changed on the UI thread.
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            var strings = Array.Empty<string>();

            PaginatedResult<Employee> result = await _employeeService.GetPaginatedAsync(this.CurrentPage, this.PageSize, this.SearchQuery, strings);

            // Items is cleared and refilled in place because the property has only a getter, and
            // the view stays bound to this one collection.
            Items.Clear();

            // The requested page is overwritten by the page the service reports, so a value such
            // as -1 from GoLast, or a number past the end from GoNext, ends up as whatever the
            // result says.
            CurrentPage = result.CurrentPage;
            TotalPages = result.TotalPages;

            foreach (Employee employee in result.Items)
            {
                Items.Add(employee);
            }
        });
    }

    [RelayCommand]
    protected async Task Sort((string, ListSortDirection) parameter)
    {
        await LoadDataAsync();
    }

    [RelayCommand(CanExecute = nameof(CanAdd))]
    public async Task Add()
    {
        EmployeeDetailWindow detailWindow = new EmployeeDetailWindow();
        // ShowDialog blocks until the window closes. No reload follows here, so the list changes
        // only through the employee change event or another command.
        detailWindow.ShowDialog();
        await Task.CompletedTask;
    }

    protected bool CanAdd()
    {
        return true;
    }

    [RelayCommand(CanExecute = nameof(CanEdit))]
    public async Task Edit()
    {
        // Needed because GridDoubleClick calls Edit directly, without the CanEdit check.
        if (SelectedItem is null)
        {
            return;
        }

        EmployeeDetailWindow detailWindow = new EmployeeDetailWindow(SelectedItem.Id);
        detailWindow.ShowDialog();
        await Task.CompletedTask;
    }

    protected bool CanEdit()
    {
        return SelectedItem is not null;
    }

    [RelayCommand(CanExecute = nameof(CanDelete))]
    public async Task Delete()
    {
        if (SelectedItem is null)
        {
            return;
        }

        // Nothing is deleted unless the answer is Yes. Any other result cancels.
        var result = _messageDialogManager.Show("Tem a certeza que quer apagar este funcionário?",
            "Confirmação",
            MessageDialogButton.YesNo,
            MessageDialogIcon.Question);

        if (result != MessageDialogResult.Yes)
        {
            return;
        }

        try
        {
            await _employeeService.DeleteAsync(SelectedItem);
        }
        catch (Exception ex)
        {
            // On failure the exception message is shown and the list is left as it was, without a
            // reload.
            _messageDialogManager.Show("Não foi possível apagar o funcionário: " + ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            return;
        }
        // Reloads after a successful delete. The change event handler may trigger a further
        // reload.
        await LoadDataAsync();
    }

    protected bool CanDelete()
    {
        return SelectedItem is not null;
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
        // -1 is sent as the page, and the page actually shown comes from the result.
        CurrentPage = -1;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoPrevious()
    {
        // There is no lower-bound check here. Going below page 1 is settled by the CurrentPage
        // that the service returns.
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
        // The page must be a boxed int. Any other type throws InvalidCastException before loading.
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
        await Edit();
    }

    [RelayCommand]
    public async Task Search()
    {
        // Reloads with the current SearchQuery and CurrentPage. The page is not reset to 1.
        await LoadDataAsync();
    }
}
