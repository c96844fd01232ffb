/*
 * Backs a paged, searchable grid of units of measure. The constructor fixes the grid columns,
 * subscribes to UOM change events and starts the first load. Every load goes through RefreshUoms,
 * which asks the service for the page given by CurrentPage, PageSize and SearchQuery, with
 * Category included. It then replaces Items and adopts the page numbers the service reports. The
 * paging commands only move CurrentPage and reload; Add and Edit open a modal detail window, and
 * Delete asks for confirmation before calling the service.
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
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Events;
using Shared.Interfaces;
using Shared.Wpf.Common;

namespace Backoffice.UI.ViewModels
{
    public partial class UOMIndexVM : ObservableObject, IEntityIndexVM<UOM>
    {
        private readonly IEntityEventStore _entityEventStore;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IUIThreadHelper _uiThreadHelper;
        private readonly IUOMService _uomService;

        public ObservableCollection<UOM> Items { get; }
        public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

        /// <summary>
        /// Changing the selection re-queries CanEdit and CanDelete, so those commands enable or
        /// disable as rows are picked.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(EditCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private UOM selectedItem;

        /// <summary>
        /// This is sent as the requested page and then overwritten by the page the service returns,
        /// so a request such as 0 or -1 ends up as whatever page the service chose.
        /// </summary>
        [ObservableProperty]
        private int currentPage = 1;

        [ObservableProperty]
        private int totalPages = 1;

        [ObservableProperty]
        private int pageSize = 1000;

        [ObservableProperty]
        private string searchQuery = string.Empty;

        public UOMIndexVM(
            IEntityEventStore entityEventStore,
            IMessageDialogManager messageDialogManager,
            IUIThreadHelper uiThreadHelper,
            IUOMService uomService)
        {
            Items = new ObservableCollection<UOM>();
            _entityEventStore = entityEventStore;
            _messageDialogManager = messageDialogManager;
            _uiThreadHelper = uiThreadHelper;
            _uomService = uomService;
            // Each Binding is a property path on UOM; "Category.Name" only shows a value because
            // RefreshUoms asks for the Category include.
            ColumnDefinitions = new ObservableCollection<DataGridColumnModel>
            {
                new TextDataGridColumnModel
                {
                    Header = "Nome",
                    Width = "*",
                    Binding = "Name",
                },
                new TextDataGridColumnModel
                {
                    Header = "Abreviatura",
                    Width = "Auto",
                    Binding = "Abbreviation",
                },
                new TextDataGridColumnModel
                {
                    Header = "Categoria",
                    Width = "Auto",
                    Binding = "Category.Name",
                },
                new TextDataGridColumnModel
                {
                    Header = "Fator de Conversão",
                    Width = "Auto",
                    Binding = "Factor",
                },
                new BoolSymbolDataGridColumnModel
                {
                    Header = "É referencia",
                    Width = "Auto",
                    Binding = "IsReferenceUnit",
                },
                new BoolSymbolDataGridColumnModel
                {
                    Header = "Ativo",
                    Width = "Auto",
                    Binding = "Active",
                }
            };

            // Any add, edit or delete of a UOM, here or elsewhere, reloads the current page;
            // Delete relies on this and never touches Items itself. The reload task is discarded,
            // so its errors are not observed here. The handler holds the view model only weakly, so
            // a closed one can be freed.
            var weakSelf = new WeakReference<UOMIndexVM>(this);
            _entityEventStore.RegisterHandler<EntitiesChangedEvent<UOM>>(evt =>
            {
                if (weakSelf.TryGetTarget(out var self))
                {
                    _ = self.RefreshUoms();
                }
            });

            // Not awaited: the constructor returns before the first page arrives, and a failure of
            // this load is not observed.
            LoadDataAsync();
        }

        /// <summary>
        /// WhenAll over a single task just awaits RefreshUoms; every command reloads through here.
        /// </summary>
        private async Task LoadDataAsync() => await Task.WhenAll(RefreshUoms());

        private async Task RefreshUoms()
        {
            // The fetch runs inside the UI-thread delegate, so the Items changes and the page
            // property notifications below are raised on the UI thread.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var includes = new[] { "Category" };

                var paginated = await _uomService.GetPaginatedAsync(
                    CurrentPage, PageSize, SearchQuery, includes);

                // Rows are cleared only after the fetch returns, so the grid keeps its old rows
                // while waiting, and keeps them unchanged if the fetch throws.
                Items.Clear();
                CurrentPage = paginated.CurrentPage;
                TotalPages = paginated.TotalPages;
                foreach (var item in paginated.Items)
                    Items.Add(item);
            });
        }

        [RelayCommand(CanExecute = nameof(CanAdd))]
        public async Task Add()
        {
            var detailWindow = new UOMDetailWindow(null);
            // ShowDialog blocks until the window closes; nothing is reloaded here, so a saved
            // change reaches the grid only through the change event.
            detailWindow.ShowDialog();

            await Task.CompletedTask;
        }
        protected bool CanAdd() => true;

        [RelayCommand(CanExecute = nameof(CanEdit))]
        public async Task Edit()
        {
            // GridDoubleClick calls this method directly, bypassing CanEdit, and the window gets
            // the current SelectedItem rather than the double-clicked argument.
            var detailWindow = new UOMDetailWindow(SelectedItem!);
            detailWindow.ShowDialog();

            await Task.CompletedTask;
        }
        protected bool CanEdit() => SelectedItem != null;

        [RelayCommand(CanExecute = nameof(CanDelete))]
        public async Task Delete()
        {
            // These repeat the CanDelete conditions because the public method can be called
            // without going through the command.
            if (SelectedItem is null)
                return;

            if (SelectedItem.IsReferenceUnit)
                return;

            var answer = _messageDialogManager.Show(
                "Tem a certeza que quer apagar esta unidade?",
                "Confirmação",
                MessageDialogButton.YesNo,
                MessageDialogIcon.Question);

            if (answer != MessageDialogResult.Yes)
                return;

            try
            {
                // On failure the exception message is shown in an error dialog and the grid is
                // left as it is.
                await _uomService.DeleteAsync(SelectedItem);
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show("Não foi possível apagar a unidade: " + ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }
        protected bool CanDelete() => SelectedItem != null && !SelectedItem.IsReferenceUnit;

        [RelayCommand]
        public async Task GoFirst()
        {
            CurrentPage = 1;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoLast()
        {
            // GoLast requests page -1; the page actually shown is whichever one the service
            // returns, and that page number replaces CurrentPage.
            CurrentPage = -1;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoPrevious()
        {
            // There is no bounds check: from page 1 this requests page 0, and the page shown
            // depends on the service.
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
            // The command parameter must be a boxed int; any other type, such as a string, makes
            // this cast throw.
            CurrentPage = (int)page;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task Refresh() => await LoadDataAsync();

        [RelayCommand]
        public async Task GridDoubleClick(UOM? selectedUom)
        {
            await Edit();

            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task Search() => await LoadDataAsync();
    }
}
