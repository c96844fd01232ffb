/*
 * Backs a paged, searchable and sortable customer grid. Each load asks the customer service for
 * one page on the UI thread, then replaces Items and copies the page number and page count from
 * the result. The paging and selection attributes on the fields re-check when the navigation, edit
 * and delete commands can run. Sort, search, paging, delete and customer-change events all end in
 * the same LoadDataAsync call. Add and edit open a modal detail window.
 */
using Backoffice.Factories;
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.ImportExport.Services;
using Shared.Interfaces;
using Shared.Wpf.Common;
using System.Collections.ObjectModel;

namespace Backoffice.UI.ViewModels
{
    public partial class CustomerIndexVM : BaseEntityIndexVM<Customer>, IEntityIndexVM<Customer>
    {
        private readonly ICustomerService _customerService;
        private readonly IEntityEventStore _entityEventStore;
        private readonly ILogger<CustomerIndexVM> _logger;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IUIThreadHelper _uiThreadHelper;

        /// <summary>
        /// Sort order sent with every page request. It starts as name ascending, matching the
        /// grid's initial sort column, and only Sort replaces it.
        /// </summary>
        private List<OrderCriterion<Customer>> _orderCriteria = [
            new(c => c.Name, SortDirection.Ascending),
        ];

        public ObservableCollection<Customer> Items { get; } = [];

        public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

        [ObservableProperty]
        private string gridSortMemberPath = "Name";

        [ObservableProperty]
        private System.ComponentModel.ListSortDirection gridSortDirection;

        /// <summary>
        /// Changing the page re-checks whether the four navigation commands can run. For example,
        /// landing on page 1 disables first and previous.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(GoFirstCommand))]
        [NotifyCanExecuteChangedFor(nameof(GoPreviousCommand))]
        [NotifyCanExecuteChangedFor(nameof(GoNextCommand))]
        [NotifyCanExecuteChangedFor(nameof(GoLastCommand))]
        private int currentPage = 1;

        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(GoFirstCommand))]
        [NotifyCanExecuteChangedFor(nameof(GoPreviousCommand))]
        [NotifyCanExecuteChangedFor(nameof(GoNextCommand))]
        [NotifyCanExecuteChangedFor(nameof(GoLastCommand))]
        private int totalPages = 1;

        /// <summary>
        /// Rows fetched per request; with 1000, a list of 2500 customers gives three pages.
        /// </summary>
        [ObservableProperty]
        private int pageSize = 1000;

        /// <summary>
        /// Sent unchanged to the service on every load, not only by the Search command.
        /// </summary>
        [ObservableProperty]
        private string searchQuery = string.Empty;

        /// <summary>
        /// A null selection disables edit and delete, and both commands check for null again before
        /// using it.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(EditCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private Customer? selectedItem;

        public CustomerIndexVM(
            IEntityEventStore entityEventStore,
            ILogger<CustomerIndexVM> logger,
            ExportService exportService,
            ImportService importService,
            ICustomerService customerService,
            IMessageDialogManager messageDialogManager,
            IUIThreadHelper uiThreadHelper,
            IWindowFactory windowFactory) :
            base(
               entityEventStore,
               exportService,
               importService,
               messageDialogManager)
        {
            _customerService = customerService;
            _entityEventStore = entityEventStore;
            _logger = logger;
            _messageDialogManager = messageDialogManager;
            _uiThreadHelper = uiThreadHelper;

            this.ColumnDefinitions = [
                new TextDataGridColumnModel { Header = "Código", Width = "75", Binding = "Code", IsSortable = true },
                new TextDataGridColumnModel { Header = "NIF", Width = "100", Binding = "VatNumber" },
                new TextDataGridColumnModel { Header = "Nome", Width = "*", Binding = "Name", IsSortable = true },
                new TextDataGridColumnModel { Header = "Telefone", Width = "100", Binding = "Phone", },
                new TextDataGridColumnModel { Header = "Email", Width = "175", Binding = "Email", },
                new TextDataGridColumnModel { Header = "País", Width = "100", Binding = "Country.Name", },
                new BoolSymbolDataGridColumnModel { Header = "Ativo", Width = "50", Binding = "Active", },
            ];

            // Any change to customers elsewhere reloads the current page. The page, search text
            // and sort are kept. The handler holds the view model only weakly, so a closed one can
            // be freed.
            var weakSelf = new WeakReference<CustomerIndexVM>(this);
            _entityEventStore.RegisterHandler<EntitiesChangedEvent<Customer>>(evt =>
            {
                if (weakSelf.TryGetTarget(out var self))
                {
                    self.OnCustomersChanged(evt);
                }
            });

            // The load is started without awaiting, because a constructor cannot await.
            // LoadDataAsync catches its own errors, so a failed first load shows a dialog rather
            // than going unobserved.
            _ = LoadDataAsync();
        }

        /// <summary>
        /// A null page reloads the current page. Otherwise the given number is sent to the service.
        /// </summary>
        private async Task LoadDataAsync(int? page = null)
        {
            try
            {
                await _uiThreadHelper.RunOnUIThreadAsync(async () =>
                {
                    string[] includes = [];
                    // The fetch runs before Items is cleared, so the grid keeps its old rows until
                    // the new page arrives.
                    var paginatedResult = await _customerService.GetPaginated2Async(
                    page ?? this.CurrentPage,
                    this.PageSize,
                    this.SearchQuery,
                    this._orderCriteria,
                    includes);
                    Items.Clear();
                    // CurrentPage and TotalPages are taken from the service result, not from the
                    // requested number. This lets the service settle requests such as -1 or a page
                    // past the end.
                    CurrentPage = paginatedResult.CurrentPage;
                    TotalPages = paginatedResult.TotalPages;
                    foreach (var customer in paginatedResult.Items)
                    {
                        Items.Add(customer);
                    }
                });
            }
            catch (Exception ex)
            {
                // Any failure, including one from the service call, is logged and shown, and the
                // grid keeps its previous contents.
                _logger.LogError(ex, "Erro ao carregar dados dos clientes.");
                _messageDialogManager.Show(ex.Message, "Erro ao carregar dados", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        [RelayCommand]
        protected async Task Sort((string ColumnName, System.ComponentModel.ListSortDirection SortDirection) parameter)
        {
            // The grid's direction is mapped to the shared enum. Ascending stays ascending, and
            // any other value becomes descending.
            SortDirection? sortDirection = parameter.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? SortDirection.Ascending : SortDirection.Descending;
            // Matching ignores case, so "Name" and "Code", the two columns marked sortable, both
            // match. For example, ("Code", Descending) sorts by code descending. Any other column
            // gives null.
            var criteria = parameter.ColumnName.ToLower() switch
            {
                "name" => new List<OrderCriterion<Customer>>
                {
                    new(c => c.Name, sortDirection.Value),
                },
                "code" => new List<OrderCriterion<Customer>>
                {
                    new(c => c.Code, sortDirection.Value),
                },
                _ => null
            };

            // For an unknown column the previous sort is kept, but the page is still reloaded.
            if (criteria != null)
            {
                _orderCriteria = criteria;
            }
            await LoadDataAsync();
        }

        [RelayCommand(CanExecute = nameof(CanAdd))]
        public async Task Add()
        {
            // ShowDialog blocks until the window closes. The list is not reloaded here; it updates
            // through the customer-change event or a refresh.
            var customerDetailWindow = new CustomerDetailWindow();
            customerDetailWindow.ShowDialog();
            await Task.CompletedTask;
        }

        protected bool CanAdd()
        {
            return true;
        }

        [RelayCommand(CanExecute = nameof(CanEdit))]
        public async Task Edit()
        {
            if (SelectedItem == null)
            {
                return;
            }
            // Only the Id is passed, so the window works from the identifier rather than the row
            // object.
            var customerDetailWindow = new CustomerDetailWindow(this.SelectedItem.Id);
            customerDetailWindow.ShowDialog();
            await Task.CompletedTask;
        }

        protected bool CanEdit()
        {
            return this.SelectedItem != null;
        }

        [RelayCommand(CanExecute = nameof(CanDelete))]
        public async Task Delete()
        {
            // The selection is checked first, so the confirmation only appears when a customer is
            // selected. Any answer other than Yes cancels.
            if (SelectedItem == null
                || this._messageDialogManager.Show("Tem a certeza que quer apagar este cliente?",
                "Confirmação",
                MessageDialogButton.YesNo, MessageDialogIcon.Question) !=
                MessageDialogResult.Yes)
            {
                return;
            }
            try
            {
                await _customerService.DeleteAsync(SelectedItem);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Erro ao apagar cliente.");
                _messageDialogManager.Show(ex.Message, "Erro ao apagar cliente", MessageDialogButton.OK, MessageDialogIcon.Error);
                // After a failed delete, the method returns before the reload, so the grid is left
                // unchanged.
                return;
            }
            await LoadDataAsync();
        }

        protected bool CanDelete()
        {
            return this.SelectedItem != null;
        }

        [RelayCommand(CanExecute = nameof(CanGoFirst))]
        public async Task GoFirst()
        {
            await LoadDataAsync(1);
        }

        protected bool CanGoFirst()
        {
            return CurrentPage > 1;
        }

        [RelayCommand(CanExecute = nameof(CanGoLast))]
        public async Task GoLast()
        {
            // -1 is passed instead of TotalPages. The page that ends up shown is the one the
            // service reports back.
            await LoadDataAsync(-1);
        }

        protected bool CanGoLast()
        {
            return CurrentPage < TotalPages;
        }

        [RelayCommand(CanExecute = nameof(CanGoPrevious))]
        public async Task GoPrevious()
        {
            // Math.Max keeps the request at page 1 or above even if the command runs while on page
            // 1.
            await LoadDataAsync(Math.Max(1, CurrentPage - 1));
        }

        protected bool CanGoPrevious()
        {
            return CurrentPage > 1;
        }

        [RelayCommand(CanExecute = nameof(CanGoNext))]
        protected async Task GoNext()
        {
            // No upper bound is applied here. CanGoNext disables the command on the last page, and
            // the service result decides the page that is shown.
            await LoadDataAsync(CurrentPage + 1);
        }

        protected bool CanGoNext()
        {
            return CurrentPage < TotalPages;
        }

        [RelayCommand]
        public async Task GoPage(object page)
        {
            // The argument must be a boxed int. Any other type makes the cast throw before the
            // load starts.
            await LoadDataAsync((int)page);
        }

        [RelayCommand]
        public async Task Refresh()
        {
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GridDoubleClick(Customer? selectedCustomer)
        {
            // Edits SelectedItem, just like the Edit command. The grid's selection is expected to
            // already hold the clicked row.
            await Edit();
        }

        [RelayCommand]
        public async Task Search()
        {
            // Reloads at the current page number with the new SearchQuery. The returned result
            // then sets CurrentPage and TotalPages.
            await LoadDataAsync();
        }

        private void OnCustomersChanged(EntitiesChangedEvent<Customer> evt)
        {
            // Reloads the current page without awaiting. Errors are handled inside LoadDataAsync.
            _ = LoadDataAsync();
        }
    }
}
