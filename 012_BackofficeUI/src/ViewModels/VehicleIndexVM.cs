/*
 * View model for a paged, searchable vehicle list. It loads one page of vehicles from the vehicle
 * service into Items and supplies column definitions for a data grid. Its commands add, edit,
 * delete, page and search, and each of them reaches LoadDataAsync, which queries the service and
 * refills Items. CurrentPage and TotalPages are taken back from the query result. Edit and Delete
 * are enabled only while a vehicle is selected.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Interfaces;
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.ImportExport.Services;
using Shared.Interfaces;
using Shared.Wpf.Common;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Backoffice.UI.Views;
using Shared.Client.Enums;
using Shared.Events;

namespace Backoffice.UI.ViewModels;

public partial class VehicleIndexVM : BaseEntityIndexVM<Vehicle>, IEntityIndexVM<Vehicle>
{
    private readonly IVehicleService _vehicleService;
    private readonly IEntityEventStore _entityEventStore;
    private readonly IMessageDialogManager _messageDialogManager;
    private readonly IUIThreadHelper _uiThreadHelper;

    /// <summary>
    /// Setting the generated SelectedItem property re-queries CanEdit and CanDelete, so the Edit
    /// and Delete commands follow the grid selection.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(EditCommand))]
    [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
    private Vehicle? selectedItem;

    public ObservableCollection<Vehicle> Items { get; }
    public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

    public VehicleIndexVM(
        IEntityEventStore entityEventStore,
        ExportService exportService,
        ImportService importService,
        IVehicleService vehicleService,
        IMessageDialogManager messageDialogManager,
        IUIThreadHelper uiThreadHelper) : base(entityEventStore, exportService, importService, messageDialogManager)
    {
        Items = new ObservableCollection<Vehicle>();
        // Starting state is page 1 of 1 with up to 1000 rows per page and an empty search, which
        // is what the first load asks the service for.
        CurrentPage = 1;
        TotalPages = 1;
        PageSize = 1000;
        SearchQuery = string.Empty;

        _vehicleService = vehicleService;
        _entityEventStore = entityEventStore;
        _messageDialogManager = messageDialogManager;
        _uiThreadHelper = uiThreadHelper;

        // Each column binds to a Vehicle property by name. The "*" width takes the space left over
        // by the fixed-width columns.
        ColumnDefinitions =
        [
            new TextDataGridColumnModel { Header = "Nome", Width = "*", Binding = nameof(Vehicle.Model) },
            new TextDataGridColumnModel { Header = "Matrícula", Width = "100", Binding = nameof(Vehicle.LicensePlate) },
            new CheckboxDataGridColumnModel { Header = "Ativo", Width = "50", Binding = nameof(Vehicle.Active) },
        ];

        // Any change to vehicles made elsewhere reloads the current page with the current search
        // text. The handler holds the view model only weakly, so a closed one can be freed.
        var weakSelf = new WeakReference<VehicleIndexVM>(this);
        _entityEventStore.RegisterHandler<EntitiesChangedEvent<Vehicle>>(evt =>
        {
            if (weakSelf.TryGetTarget(out var self))
            {
                self.LoadDataAsync();
            }
        });

        // The first page is requested without awaiting, so the constructor returns before Items is
        // filled.
        LoadDataAsync();
    }

    [ObservableProperty]
    private int currentPage;
    [ObservableProperty]
    private int totalPages;
    [ObservableProperty]
    private int pageSize;
    [ObservableProperty]
    private string searchQuery;

    private async Task LoadDataAsync()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            // The query and the updates that follow all run inside the UI-thread delegate, so the
            // bound collection and page properties change on that thread.
            PaginatedResult<Vehicle> paginatedResult = await _vehicleService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery);

            // The same collection instance is cleared and refilled rather than replaced, so the
            // grid's binding to Items stays attached.
            Items.Clear();
            // The page number comes back from the result. A value set by the paging commands, such
            // as -1 from GoLast, is therefore replaced by whatever page the service returned.
            CurrentPage = paginatedResult.CurrentPage;
            TotalPages = paginatedResult.TotalPages;
            foreach (Vehicle item in paginatedResult.Items)
                Items.Add(item);
        });
    }

    [RelayCommand(CanExecute = nameof(CanAdd))]
    public async Task Add()
    {
        VehicleDetailWindow detail = new(null);
        // ShowDialog is modal, so the command finishes only after the window closes, and no reload
        // happens here.
        detail.ShowDialog();

        await Task.CompletedTask;
    }

    protected bool CanAdd() => true;

    [RelayCommand(CanExecute = nameof(CanEdit))]
    public async Task Edit()
    {
        VehicleDetailWindow detail = new(SelectedItem);
        detail.ShowDialog();
        
        await Task.CompletedTask;
    }

    protected bool CanEdit() => SelectedItem is not null;

    [RelayCommand(CanExecute = nameof(CanDelete))]
    public async Task Delete()
    {
        if (SelectedItem is null)
            return;

        MessageDialogResult result =
            _messageDialogManager.Show(
                "Tem a certeza que quer apagar esta viatura?",
                "Confirmação",
                MessageDialogButton.YesNo,
                MessageDialogIcon.Question);

        // Any answer other than Yes, including closing the dialog, ends the command without
        // deleting.
        if (result != MessageDialogResult.Yes)
            return;

        try
        {
            await _vehicleService.DeleteAsync(SelectedItem);
        }
        catch (Exception ex)
        {
            // On failure the exception message is shown and the method returns, so the list is
            // reloaded only after a successful delete.
            _messageDialogManager.Show("Não foi possível apagar a viatura: " + ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            return;
        }
        await LoadDataAsync();
    }

    protected bool CanDelete() => SelectedItem is not null;

    [RelayCommand]
    public async Task GoFirst()
    {
        CurrentPage = 1;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoLast()
    {
        // The service receives -1 as the page number, and LoadDataAsync then adopts the page it
        // actually returns.
        CurrentPage = -1;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoPrevious()
    {
        // The page shown after this step is the one reported back by the service's result.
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
        // The command parameter arrives as object and is unboxed here, so it must hold an int.
        CurrentPage = (int)page;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task Refresh()
    {
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GridDoubleClick(Vehicle selectedVehicle)
    {
        // The clicked vehicle passed in is not used. Edit acts on SelectedItem, so the row must
        // already be selected.
        await Edit();
        await Task.CompletedTask;
    }
    [RelayCommand]
    public async Task Search()
    {
        // The search reloads with the current page number, not page 1.
        await LoadDataAsync();
    }

    private void EntitiesChangedEvent_Handler(EntitiesChangedEvent<Vehicle> evt)
    {
        LoadDataAsync();
    }
}
