/*
 * Backs a list screen for handling unit types: it fetches one page at a time from the handling
 * unit type service into Items, which a grid shows through the columns built in the constructor.
 * The paging commands change CurrentPage, and all paging, Search and Refresh then call
 * LoadDataAsync, which keeps the page numbers the service reports back. The constructor starts the
 * first load and subscribes to change events for this entity, so every reported change triggers
 * another load. Add and Edit open a modal detail window, and Delete asks for confirmation before
 * calling the service.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using Shared.Wpf.Common;
using Shared.Interfaces;
using Shared.Client.Interfaces;
using Shared.Client.Enums;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Events;

namespace Backoffice.UI.ViewModels
{
    /// <summary>
    /// Index view model for HandlingUnitType entities
    /// </summary>
    public partial class HandlingUnitTypeIndexVM : ObservableObject, IEntityIndexVM<Shared.Data.Entities.HandlingUnitType>
    {
        /// <summary>
        /// Supplies the paged query used by LoadDataAsync and the delete used by the Delete
        /// command.
        /// </summary>
        private readonly IHandlingUnitTypeService _handlingUnitTypeService;
        
        private readonly IEntityEventStore _entityEventStore;
        /// <summary>
        /// Used by Delete for both the yes/no confirmation and the error message.
        /// </summary>
        private readonly IMessageDialogManager _messageDialogManager;
        
        private readonly IUIThreadHelper _uiThreadHelper;


        
        public ObservableCollection<Shared.Data.Entities.HandlingUnitType> Items { get; } = new ObservableCollection<Shared.Data.Entities.HandlingUnitType>();
        
        public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

        public HandlingUnitTypeIndexVM(
            IHandlingUnitTypeService handlingUnitTypeService,
            IEntityEventStore entityEventStore,
            IMessageDialogManager messageDialogManager,
            IUIThreadHelper uiThreadHelper)
        {
            _handlingUnitTypeService = handlingUnitTypeService;
            _entityEventStore = entityEventStore;
            _messageDialogManager = messageDialogManager;
            _uiThreadHelper = uiThreadHelper;
            
            // Each Binding uses nameof, so renaming a property on the entity fails at compile time
            // instead of silently leaving an empty column.
            ColumnDefinitions =
            [
                new TextDataGridColumnModel
                {
                    Header = "Código",
                    Width = "100",
                    Binding = nameof(Shared.Data.Entities.HandlingUnitType.Code)
                },
                new TextDataGridColumnModel
                {
                    Header = "Nome",
                    Width = "*",
                    Binding = nameof(Shared.Data.Entities.HandlingUnitType.Name)
                },
                new BoolSymbolDataGridColumnModel
                {
                    Header = "Ativo",
                    Width = "Auto",
                    Binding = nameof(Shared.Data.Entities.HandlingUnitType.Active)
                }

            ];

            // Register event handler for entity changes. The handler holds the view model only
            // weakly, so a closed one can be freed.
            var weakSelf = new WeakReference<HandlingUnitTypeIndexVM>(this);
            _entityEventStore.RegisterHandler<EntityChangedEvent<HandlingUnitType>>(evt =>
            {
                // If the view model has already been collected, the event is ignored.
                if (weakSelf.TryGetTarget(out var self))
                {
                    // The returned task is not awaited, so the handler returns before the reload
                    // finishes.
                    self.LoadDataAsync();
                }
            });

            // Starts the first load without waiting for it, so the constructor returns while Items
            // is still empty.
            _ = LoadDataAsync();
        }

        


        // Pagination Properties
        [ObservableProperty]
        private int currentPage = 1;
        
        /// <summary>
        /// Overwritten by each load with the total the service reports.
        /// </summary>
        [ObservableProperty]
        private int totalPages = 1;
        
        /// <summary>
        /// Passed to the service on every load; with the default of 1000, each page can hold up to
        /// 1000 rows.
        /// </summary>
        [ObservableProperty]
        private int pageSize = 1000;
        
        /// <summary>
        /// Sent with every load, so paging keeps the current filter.
        /// </summary>
        [ObservableProperty]
        private string searchQuery = string.Empty;

        private async Task LoadDataAsync()
        {
            // The fetch and the collection updates all run inside the delegate given to the thread
            // helper; if the service call throws, Clear is never reached and Items keeps its
            // previous rows.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var result = await _handlingUnitTypeService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery);
                
                Items.Clear();
                
                // The requested page is replaced by the page the service returns, so an
                // out-of-range request such as 0 or -1 ends up as whatever page the service chose.
                CurrentPage = result.CurrentPage;
                TotalPages = result.TotalPages;
                
                foreach (var item in result.Items)
                {
                    Items.Add(item);
                }
            });
        }

        /// <summary>
        /// Changing the selection re-evaluates whether Edit and Delete can run, so their buttons
        /// enable only while a row is selected.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(EditCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private Shared.Data.Entities.HandlingUnitType? selectedItem;

        [RelayCommand(CanExecute = nameof(CanAdd))]
        public async Task Add()
        {
            var detailWindow = new Backoffice.UI.Views.HandlingUnitTypeDetailWindow(handlingUnitId: null);
            // ShowDialog blocks until the window closes; the await after it only keeps the method
            // asynchronous for the generated command.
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
            if (SelectedItem == null) return;

            // Only the Id of the selected row is passed; the detail window receives no other data
            // from this list.
            var detailWindow = new Backoffice.UI.Views.HandlingUnitTypeDetailWindow(handlingUnitId: SelectedItem.Id);
            detailWindow.ShowDialog();
            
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
            
            MessageDialogResult result = _messageDialogManager.Show(
                messageBoxText: "Tem a certeza que quer apagar este Tipo de Unidade de Manuseamento?",
                caption: "Confirmação",
                button: MessageDialogButton.YesNo,
                icon: MessageDialogIcon.Confirmation
            );

            // Any answer other than Yes, including closing the dialog, cancels the delete.
            if (result != MessageDialogResult.Yes)
                return;
            
            try
            {
                await _handlingUnitTypeService.DeleteAsync(SelectedItem);
            }
            catch (Exception ex)
            {
                // The exception message is appended to the text shown to the user; the list is not
                // reloaded here.
                _messageDialogManager.Show("Não foi possível apagar o tipo de unidade de manuseamento: " + ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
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
            // Sends -1 as the page number; the page actually shown is whatever the service reports
            // back.
            CurrentPage = -1;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoPrevious()
        {
            // No lower bound is checked here; going back from page 1 asks for page 0 and relies on
            // the returned CurrentPage.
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
            // The parameter must be a boxed int; any other type, such as a string from a binding,
            // throws InvalidCastException.
            CurrentPage = (int)page;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task Refresh()
        {
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GridDoubleClick(ProductHandlingUnitTypeMapping selectedItem)
        {
            // The clicked row argument is not used; Edit works on SelectedItem, which does nothing
            // when it is null.
            await Edit();
            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task Search()
        {
            await LoadDataAsync();
        }
    }
}
