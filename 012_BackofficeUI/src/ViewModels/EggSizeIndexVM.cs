/*
 * Shows egg sizes in a data grid. The constructor defines four text columns, starts a first load
 * and subscribes to EggSize change events, so any change reloads the list on the UI thread.
 * LoadDataAsync fetches every record from the service and refills the one Items collection in
 * place. Selecting a row enables Edit, which opens a modal detail window for that record.
 * Double-click reaches Edit, while Refresh and Search rerun the same load.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Wpf.Common;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Backoffice.UI.Views;

namespace Backoffice.UI.ViewModels
{
    public partial class EggSizeIndexVM : ObservableObject, IEntityIndexVM<EggSize>
    {
        private readonly IEggSizeService _eggSizeService;
        private readonly IEntityEventStore _entityEventStore;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IUIThreadHelper _uiThreadHelper;

        [ObservableProperty]
        private bool isExportable = false;

        /// <summary>
        /// Changing the selection makes EditCommand ask CanEdit again, so the edit button turns on
        /// or off with the selection.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(EditCommand))]
        private EggSize? selectedItem;

        public ObservableCollection<EggSize> Items { get; }
        public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

        public EggSizeIndexVM(IEggSizeService eggSizeService, IEntityEventStore entityEventStore, IMessageDialogManager messageDialogManager, IUIThreadHelper uiThreadHelper)
        {
            // Items is created once and never replaced; loads only change its contents, so the
            // grid bound to it stays attached.
            Items = [];
            _eggSizeService = eggSizeService;
            _entityEventStore = entityEventStore;
            _messageDialogManager = messageDialogManager;
            _uiThreadHelper = uiThreadHelper;

            // Each Binding names the EggSize property shown in that column, in order: Code, Name,
            // MinWeight, MaxWeight.
            ColumnDefinitions = new ObservableCollection<DataGridColumnModel>
            {
                new TextDataGridColumnModel { Header = "Codigo", Width = "50", Binding = "Code" },
                new TextDataGridColumnModel { Header = "Nome", Width = "*", Binding = "Name" },
                new TextDataGridColumnModel { Header = "Peso Mínimo", Width = "*", Binding = "MinWeight" },
                new TextDataGridColumnModel { Header = "Peso Máximo", Width = "*", Binding = "MaxWeight" }
            };

            // The handler holds the view model only weakly, so a closed one can be freed.
            var weakSelf = new WeakReference<EggSizeIndexVM>(this);
            // Runs for each EntityChangedEvent of EggSize. The reload goes through the UI thread
            // helper because LoadDataAsync changes Items, which the grid is bound to.
            _entityEventStore.RegisterHandler<EntityChangedEvent<EggSize>>(evt =>
            {
                if (weakSelf.TryGetTarget(out var self))
                {
                    self._uiThreadHelper.RunOnUIThreadAsync(() => self.LoadDataAsync());
                }
            });

            // A constructor cannot await, so the first load only starts here; Items stays empty
            // until the service call returns.
            _ = LoadDataAsync();
        }

        [ObservableProperty]
        private int currentPage = 1;

        [ObservableProperty]
        private int totalPages = 1;

        [ObservableProperty]
        private int pageSize = 1000;

        [ObservableProperty]
        private string searchQuery = string.Empty;

        private async Task LoadDataAsync()
        {
            // An empty array asks the service for no related properties.
            string[] includeProperties = [];
            var list = await _eggSizeService.GetAllAsync(includeProperties, false);

            // Clearing and re-adding raises one change notification per step, so the grid briefly
            // shows an empty list before it is refilled.
            Items.Clear();
            foreach (var item in list)
            {
                Items.Add(item);
            }
        }

        [RelayCommand(CanExecute = nameof(CanAlwaysFalse))]
        protected async Task Add()
        {
            await Task.CompletedTask;
        }

        [RelayCommand(CanExecute = nameof(CanEdit))]
        public async Task Edit()
        {
            // This check repeats CanEdit because GridDoubleClick calls Edit directly and skips the
            // command's CanExecute.
            if (SelectedItem == null)
                return;

            // The selected record is taken to have an Id, and Value throws if it is null.
            // ShowDialog blocks until the window closes, and the list is not reloaded here.
            var detailWindow = new EggSizeDetailWindow(SelectedItem.Id!.Value);
            detailWindow.ShowDialog();

            await Task.CompletedTask;
        }

        protected bool CanEdit() => SelectedItem != null;

        [RelayCommand(CanExecute = nameof(CanAlwaysFalse))]
        public async Task Delete()
        {
            await Task.CompletedTask;
        }

        [RelayCommand(CanExecute = nameof(CanAlwaysFalse))]
        public async Task GoFirst()
        {
            await Task.CompletedTask;
        }

        [RelayCommand(CanExecute = nameof(CanAlwaysFalse))]
        public async Task GoLast()
        {
            await Task.CompletedTask;
        }

        [RelayCommand(CanExecute = nameof(CanAlwaysFalse))]
        public async Task GoPrevious()
        {
            await Task.CompletedTask;
        }

        [RelayCommand(CanExecute = nameof(CanAlwaysFalse))]
        public async Task GoNext()
        {
            await Task.CompletedTask;
        }

        [RelayCommand(CanExecute = nameof(CanAlwaysFalse))]
        public async Task GoPage(object page)
        {
            await Task.CompletedTask;
        }

        protected bool CanAlwaysFalse() => false;

        [RelayCommand]
        public async Task Refresh()
        {
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GridDoubleClick()
        {
            // When nothing is selected, the null check in Edit makes this a no-op.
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
