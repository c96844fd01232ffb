/*
 * Shows a paged, searchable grid of the documents whose type has the code "EX", and opens a modal
 * detail window to add or edit one. The constructor sets paging defaults and grid columns,
 * registers a change-event handler, and starts the first load without waiting for it.
 * LoadDataAsync looks up the "EX" type and then calls RefreshDataAsync, which fetches one page and
 * replaces Items. The paging, search and refresh commands set CurrentPage or SearchQuery first and
 * then reload through LoadDataAsync.
 */
using System.Collections.ObjectModel;
using Backoffice.Factories;
using Shared.Common;
using Shared.Wpf.Common;
using System.Windows;
using System.Windows.Threading;
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Backoffice.UI.ViewModels;

public partial class DocumentEXIndexVM : ObservableObject, IEntityIndexVM<Document>
{
    private readonly IDocumentService _documentService;
    private readonly IDocumentTypeService _documentTypeService;
    private readonly IWindowFactory _windowFactory;
    private readonly IEntityEventStore _entityEventStore;

    /// <summary>
    /// Stays null until LoadDataAsync finds the "EX" type; RefreshDataAsync and the event handler
    /// both read it.
    /// </summary>
    private DocumentType _documentType;
    public ObservableCollection<Document> Items { get; }

    [ObservableProperty] private int currentPage;

    [ObservableProperty] private int totalPages;

    [ObservableProperty] private int pageSize;

    [ObservableProperty] private string searchQuery;

    [ObservableProperty] private Document selectedItem;
    public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

    public DocumentEXIndexVM(IDocumentService documentService, IDocumentTypeService documentTypeService, IWindowFactory windowFactory, IEntityEventStore entityEventStore)
    {
        Items =  new ObservableCollection<Document>();
        
        _documentService = documentService;
        _documentTypeService = documentTypeService;
        _windowFactory = windowFactory;
        _entityEventStore = entityEventStore;
        CurrentPage = 1;
        TotalPages = 1;
        PageSize = 1000;
        SearchQuery = string.Empty;

        // Each Binding is a property path on Document; "DocumentStatus.Description" depends on the
        // DocumentStatus navigation that RefreshDataAsync requests.
        ColumnDefinitions = new ObservableCollection<DataGridColumnModel>
        {
            new TextDataGridColumnModel { Header = "Documento", Width = "110", Binding = "Barcode"},
            new TextDataGridColumnModel { Header = "Data", Width = "100", Binding = "Date", StringFormat = "dd/MM/yyyy" },
            new TextDataGridColumnModel { Header = "Dt. Expedição", Width = "100", Binding = "ShipmentDate" },
            new TextDataGridColumnModel { Header = "Cliente", Width = "*", Binding = "CustomerName" },
            new TextDataGridColumnModel { Header = "Estado", Width = "110", Binding = "DocumentStatus.Description" },
        };

        // The handler holds the view model only weakly, so a closed one can be freed.
        var weakSelf = new WeakReference<DocumentEXIndexVM>(this);
        _entityEventStore.RegisterHandler<EntityChangedEvent<Document>>(evt =>
        {
            // _documentType is set by the first load, and events before it are ignored; only changes to
            // documents of this type trigger a reload, marshalled onto the UI thread because
            // events may arrive from other threads.
            if (weakSelf.TryGetTarget(out var self) && self._documentType is not null && evt.Entity.DocumentTypeId == self._documentType.Id)
                Application.Current.Dispatcher.BeginInvoke(async () => await self.RefreshDataAsync());
        });

        // The "EX" type and first page load without blocking the constructor, as the other
        // document indexes do; the continuations return to the UI thread that owns Items.
        _ = LoadInitialDataAsync();
    }

    private async Task LoadDataAsync()
    {
        var types = await _documentTypeService.GetAllAsync();
        // First throws when no type has code "EX"; on the initial load, LoadInitialDataAsync
        // catches this and shows it in a message box.
        _documentType = types.First(t => t.Code == "EX");

        await RefreshDataAsync();
    }

    private async Task LoadInitialDataAsync()
    {
        try
        {
            await LoadDataAsync();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Erro", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private async Task RefreshDataAsync()
    {
        // These navigations are loaded with each document so the Cliente and Estado columns have
        // data to show.
        var navigations = new[] { nameof(Document.Customer), nameof(Document.DestinationLocation), nameof(Document.OriginLocation), nameof(Document.DocumentStatus) };

        // _documentType must already be set, so this can only run after LoadDataAsync has found
        // the type.
        var pagedItems =
            await _documentService.GetPaginatedOfTypeAndSeriesAsync(_documentType.Id.Value, null, CurrentPage, PageSize, SearchQuery, navigations);

        // The page number comes back from the service result rather than staying as requested, so
        // CurrentPage ends up as whatever page the service reports.
        Items.Clear();
        CurrentPage = pagedItems.CurrentPage;
        TotalPages = pagedItems.TotalPages;
        foreach (var item in pagedItems.Items)
        {
            Items.Add(item);
        }
    }

    [RelayCommand]
    public async Task Add()
    {
        var window = new DocumentEXDetailWindow();
        window.ShowDialog();

        await Task.CompletedTask;
    }

    [RelayCommand]
    public async Task Edit()
    {
        // With nothing selected, no window opens.
        if (SelectedItem == null!) return;
        var window = new DocumentEXDetailWindow(SelectedItem.Id);
        window.ShowDialog();

        await Task.CompletedTask;
    }

    [RelayCommand]
    public async Task GoFirst()
    {
        CurrentPage = 1;
        // Every navigation reload goes back through LoadDataAsync, so the type list is read again
        // before the page is fetched.
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoLast()
    {
        // -1 is passed on as the requested page, and the page actually shown is taken from the
        // service's reply.
        CurrentPage = -1;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoPrevious()
    {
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
        // The command parameter has to be a boxed int, because any other type makes this cast
        // throw.
        CurrentPage = (int)page;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task Refresh()
    {
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GridDoubleClick(Document selectedItem)
    {
        // Edit opens the document in SelectedItem, so the double-clicked argument itself goes
        // unused.
        await Edit();

        await Task.CompletedTask;
    }

    [RelayCommand]
    public async Task Search()  
    {
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task Delete()
    {
        
        await Task.CompletedTask;
    }
}
