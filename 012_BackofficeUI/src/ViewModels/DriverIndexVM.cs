/*
 * Backs a paged, searchable driver list for a WPF back-office screen, with add, edit and delete
 * commands. Every load asks the driver service for one page using CurrentPage, PageSize and
 * SearchQuery, then refills Items and takes the page numbers from the service's result, so the
 * service decides which page is shown. Navigation commands only change CurrentPage before
 * reloading, and Search and Refresh reload with the bound values. Add and Edit open a modal detail
 * window and rely on the change event to refresh, while Delete reloads by itself after a
 * successful delete.
 */
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.ImportExport.Services;
using Shared.Interfaces;
using Shared.Services;
using Shared.Wpf.Common;
using System.Collections.ObjectModel;
using System.Windows;
using Shared.Client.Interfaces;
using Shared.Client.Enums;

namespace Backoffice.UI.ViewModels
{
    public partial class DriverIndexVM : BaseEntityIndexVM<Driver>, IEntityIndexVM<Driver>
    {
        /// <summary>
        /// Created once and only cleared and refilled, so any view bound to it keeps the same
        /// collection across reloads.
        /// </summary>
        public ObservableCollection<Driver> Items { get; }
 
        private readonly IDriverService _driverService;
        private readonly IEntityEventStore _entityEventStore;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IUIThreadHelper _uiThreadHelper;

        /// <summary>
        /// The generated SelectedItem property re-queries EditCommand and DeleteCommand whenever it
        /// changes, so those buttons are enabled only while a driver is selected.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(EditCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private Driver? selectedItem;
 
        public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

        public DriverIndexVM(IEntityEventStore entityEventStore,
            ExportService exportService,
            ImportService importService,
            IDriverService driverService,
            IMessageDialogManager messageDialogManager,
            IUIThreadHelper uiThreadHelper
            ) : base(entityEventStore, exportService, importService, messageDialogManager)
        {
            Items = new ObservableCollection<Driver>();
            _driverService = driverService;
            _entityEventStore = entityEventStore;
            _messageDialogManager=messageDialogManager;
            _uiThreadHelper = uiThreadHelper;

            // Bindings use nameof, so renaming a Driver property fails the build instead of
            // leaving a column bound to a missing path.
            var columns = new ObservableCollection<DataGridColumnModel>
            {
                new TextDataGridColumnModel
                {
                    Header = "Nome",
                    Width = "*",
                    Binding = nameof(Driver.Name)
                },
                new BoolSymbolDataGridColumnModel
                {
                    Header = "Ativo",
                    Width = "50",
                    Binding = nameof(Driver.Active)
                }
            };
            ColumnDefinitions = columns;

            // Any driver change, including saves made in the detail window, triggers a full reload
            // of the current page with the current search. The handler holds the view model only
            // weakly, so a closed one can be freed.
            var weakSelf = new WeakReference<DriverIndexVM>(this);
            _entityEventStore.RegisterHandler<EntitiesChangedEvent<Driver>>(evt =>
            {
                if (weakSelf.TryGetTarget(out var self))
                {
                    _ = self.LoadDataAsync();
                }
            });

            // Constructors cannot await, so the first load is started and its task discarded; the
            // list fills after construction returns.
            _ = LoadDataAsync();
        }

        [ObservableProperty] private int currentPage = 1;
        [ObservableProperty] private int totalPages = 1;
        [ObservableProperty] private int pageSize = 1000;
        [ObservableProperty] private string searchQuery = string.Empty;
 
        private async Task LoadDataAsync()
        {
            // The service call and the updates all run through the UI thread helper because Items
            // and the paging properties are bound to the view.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var paginatedResult = await _driverService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery);

                // Clearing waits until the service call has returned, so the old rows stay visible
                // while the request is running.
                Items.Clear();

                // Overwriting the requested page with the returned one lets the service settle
                // requests such as the -1 sent by GoLast or page 0 from GoPrevious.
                CurrentPage = paginatedResult.CurrentPage;
                TotalPages = paginatedResult.TotalPages;

                foreach (var item in paginatedResult.Items)
                {
                    Items.Add(item);
                }
            });
        }

        [RelayCommand(CanExecute = nameof(CanAdd))]
        public async Task Add()
        {
            var createWindow = new DriverDetailWindow();
            createWindow.ShowDialog();
            // ShowDialog blocks until the window closes, and this await only satisfies the async
            // signature; saved changes arrive through the event handler registered in the
            // constructor.
            await Task.CompletedTask;
        }

        protected bool CanAdd()
        {
            return true;
        }

        [RelayCommand(CanExecute = nameof(CanEdit))]
        public async Task Edit()
        {
            // This repeats the CanEdit check because GridDoubleClick calls Edit directly, without
            // going through the command's CanExecute.
            if (SelectedItem == null) return;

            var editWindow = new DriverDetailWindow(SelectedItem);
            editWindow.ShowDialog();

            await Task.CompletedTask;
        }

        protected bool CanEdit()
        {
            return SelectedItem != null;
        }

        [RelayCommand(CanExecute = nameof(CanDelete))]
        public async Task Delete()
        {
            if (SelectedItem == null) return;

            // Only an explicit Yes continues; No or any other dialog result cancels the delete.
            var result = _messageDialogManager.Show(
                           "Tem a certeza que quer apagar este motorista?",
                           "Confirmação",
                           MessageDialogButton.YesNo,
                           MessageDialogIcon.Warning);

            if (result != MessageDialogResult.Yes)
            {
                return;
            }

            // If the delete fails, the exception message is shown and the method returns before
            // reloading, so the list stays as it was.
            try
            {
                await _driverService.DeleteAsync(SelectedItem!);
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show("Não foi possível apagar o motorista: " + ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
                return;
            }


            await LoadDataAsync();
        }

        protected bool CanDelete()
        {
            return SelectedItem != null;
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
            CurrentPage = -1; // Indicate last page
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoPrevious()
        {
            // From page 1 this requests page 0; the page actually shown is whatever the service
            // returns.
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
            // The parameter must be a boxed int, because this unboxing cast accepts no other type.
            CurrentPage = (int)page;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task Refresh()
        {
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GridDoubleClick(Driver? selectedDriver)
        {
            await Edit();
        }

        [RelayCommand]
        public async Task Search()
        {
            // CurrentPage is kept, so searching while on page 3 asks the service for page 3 of the
            // filtered results.
            await LoadDataAsync();
        }
    }
}
