/*
 * Backs a user-picker dialog: it loads users page by page from the user service, filtered by a
 * search string, into an observable list, and lets the view page through, reload and pick one.
 * Each navigation command sets the page number first and then reloads, and each reload takes the
 * page number back from the service's answer. The dialog ends through RequestClose, which reports
 * whether a user was chosen and which one; raising it also stops the reloads triggered by
 * user-change events.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.Collections.ObjectModel;
using Backoffice.Factories;

namespace Backoffice.UI.ViewModels
{
    public partial class UserSearchVM : ObservableObject
    {
        private readonly IUserService _userService;
        private readonly IWindowFactory _windowFactory;
        private readonly IEntityEventStore _entityEventStore;

        /// <summary>
        /// The arguments are (true, chosen user) from Confirm and (false, null) from Cancel.
        /// </summary>
        public event Action<bool, User?>? RequestClose;

        public ObservableCollection<User> Items { get; } = new();

        [ObservableProperty]
        private int currentPage = 1;

        [ObservableProperty]
        private int totalPages = 1;

        [ObservableProperty]
        private int pageSize = 1000;

        [ObservableProperty]
        private string searchQuery = string.Empty;

        [ObservableProperty]
        private User? selectedItem;

        public UserSearchVM(
            IUserService userService,
            IWindowFactory windowFactory,
            IEntityEventStore entityEventStore)
        {
            _userService = userService;
            _windowFactory = windowFactory;
            _entityEventStore = entityEventStore;

            // Any user change elsewhere reloads the current page with the current search. The call
            // is fire-and-forget, so a failure there is not observed. The handler holds the view
            // model only weakly and does nothing once it has asked to close.
            var weakSelf = new WeakReference<UserSearchVM>(this);
            var closed = false;
            RequestClose += (_, _) => closed = true;
            _entityEventStore.RegisterHandler<Shared.Events.EntityChangedEvent<User>>(evt =>
            {
                if (!closed && weakSelf.TryGetTarget(out var self))
                {
                    _ = self.LoadDataAsync();
                }
            });

            _ = LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            var result = await _userService.GetPaginatedAsync(
                pageNumber: CurrentPage,
                pageSize: PageSize,
                search: SearchQuery);

            // Items is cleared only after the service answers, so the previous page stays shown
            // while the request runs. The service's CurrentPage then replaces the requested one,
            // so a request for page -1 (GoLast) or 0 (GoPrevious on page 1) lands on whatever page
            // the service reports.
            Items.Clear();
            CurrentPage = result.CurrentPage;
            TotalPages = result.TotalPages;

            foreach (var u in result.Items)
            {
                Items.Add(u);
            }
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
            // Without a selection RequestClose is not raised.
            if (SelectedItem == null)
                return;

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
            CurrentPage = -1;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoPrevious()
        {
            CurrentPage = CurrentPage - 1;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoNext()
        {
            CurrentPage = CurrentPage + 1;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoPage(object page)
        {
            // The parameter must be a boxed int; any other type, such as a string, throws
            // InvalidCastException.
            CurrentPage = (int)page;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task Refresh()
        {
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GridDoubleClick(User? selectedUser)
        {
            // The passed user is not used; Confirm acts on SelectedItem.
            await Confirm();
        }

        [RelayCommand]
        public async Task Search()
        {
            // This reloads at the current page rather than page 1, so a narrower query can ask for
            // a page beyond its results, and the service's reply then sets CurrentPage.
            await LoadDataAsync();
        }
    }
}
