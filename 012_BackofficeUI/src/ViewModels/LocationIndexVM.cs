/*
 * Shows locations as a tree and lets the user add, edit and delete them through a modal detail
 * window. Loading goes from the constructor through LoadDataAsync and RefreshDataAsync to
 * RefreshLocations, which fetches every location with its children and types and refills Items
 * with the root locations only. SelectedItem is a tree-grid wrapper, and Edit and Delete act only
 * when its DataItem is a Location. Both a Location change event and a successful delete reload the
 * tree.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Shared.Interfaces;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Wpf.Components;
using Backoffice.UI.Views;
using Shared.Data.Filters;
using System.Linq;

namespace Backoffice.UI.ViewModels
{
    public partial class LocationIndexVM : ObservableObject
    {
        private readonly ILocationService _locationService;
        private readonly IEntityEventStore _entityEventStore;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IUIThreadHelper _uiThreadHelper;

        /// <summary>
        /// Setting this re-queries CanEdit and CanDelete, so those buttons turn on only while the
        /// wrapped DataItem is a Location.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(EditCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private TreeGridElement selectedItem;

        /// <summary>
        /// Holds root locations only; deeper rows come from each item's Children, which are loaded
        /// through the includes in RefreshLocations.
        /// </summary>
        public ObservableCollection<Location> Items { get; } = new ObservableCollection<Location>();

        [ObservableProperty]
        private int currentPage = 1;

        [ObservableProperty]
        private int totalPages = 1;

        [ObservableProperty]
        private int pageSize = 1000;

        [ObservableProperty]
        private string searchQuery = string.Empty;

        public LocationIndexVM(ILocationService locationService, 
            IEntityEventStore entityEventStore,
            IMessageDialogManager messageDialogManager,
            IUIThreadHelper uiThreadHelper)
        {
            _locationService = locationService;
            _entityEventStore = entityEventStore;
            _messageDialogManager = messageDialogManager;
            _uiThreadHelper = uiThreadHelper;

            // Any change event for a Location reloads the whole tree, so edits made in the detail
            // window show up without a manual refresh. The handler holds the view model only
            // weakly, so a closed one can be freed.
            var weakSelf = new WeakReference<LocationIndexVM>(this);
            _entityEventStore.RegisterHandler<EntityChangedEvent<Location>>(evt =>
            {
                if (weakSelf.TryGetTarget(out var self))
                {
                    self.RefreshLocations();
                }
            });

            // Loading starts without being awaited, so the constructor returns before Items is
            // filled.
            LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            await RefreshDataAsync();
        }

        public async Task RefreshDataAsync()
        {
            await Task.WhenAll(
                RefreshLocations());
        }

        public async Task RefreshLocations()
        {
            // The fetch and the Clear/Add both run through the UI thread helper, because Items is
            // bound to the view and raises its change notifications on the thread that changes it.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // The second include path loads each child's Type so child rows can show it; only
                // one level of Children is named here.
                var locations = await _locationService.GetAllAsync(
                    includes: new string[]{ 
                        $"{nameof(Location.Children)}", 
                        $"{nameof(Location.Children)}.{nameof(Location.Type)}",
                        $"{nameof(Location.Type)}"
                        });

                // With location A (no parent) and B (parent A), only A goes into Items, and B is
                // reached through A.Children.
                var rootLocations = locations.Where(l => !l.ParentId.HasValue);

                // Clearing and re-adding replaces the whole list, so the tree is rebuilt from
                // fresh objects on every refresh.
                Items.Clear();
                foreach (var item in rootLocations)
                {
                    Items.Add(item);
                }
            });
        }

        [RelayCommand(CanExecute = nameof(CanAdd))]
        public async Task Add()
        {
            // The list is not reloaded here; new locations appear through the change-event handler
            // registered in the constructor.
            var window = new LocationDetailWindow();
            window.ShowDialog();

            await Task.CompletedTask;
        }

        protected bool CanAdd()
        {
            return true;
        }

        [RelayCommand(CanExecute = nameof(CanEdit))]
        public async Task Edit()
        {
            // These guards repeat CanEdit because GridDoubleClick calls Edit directly and bypasses
            // the command's CanExecute.
            if (SelectedItem == null) return;
            var element = SelectedItem.DataItem as Location;
            if (element is null) return;

            var window = new LocationDetailWindow(element.Id);
            window.ShowDialog();

            await Task.CompletedTask;
        }

        protected bool CanEdit()
        {
            return SelectedItem != null && SelectedItem.DataItem is Location;
        }

        [RelayCommand(CanExecute = nameof(CanDelete))]
        public async Task Delete()
        {
            if (SelectedItem == null) return;
            var element = SelectedItem.DataItem as Location;
            if (element == null) return;

            var result = _messageDialogManager.Show(
                "Tem a certeza que quer apagar este Local?",
                "Confirmação",
                MessageDialogButton.YesNo,
                MessageDialogIcon.Warning);
            // Any answer other than Yes cancels the delete.
            if (result != MessageDialogResult.Yes) return;

            try
            {
                await _locationService.DeleteAsync(element);
            }
            catch (Exception ex)
            {
                // On failure the error text is shown and the reload is skipped, so the tree stays
                // as it was.
                _messageDialogManager.Show("Não foi possível apagar o local: " + ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
                return;
            }
            await LoadDataAsync();
        }

        protected bool CanDelete()
        {
            return SelectedItem != null && SelectedItem.DataItem is Location;
        }

        [RelayCommand]
        public async Task Refresh()
        {
            await RefreshDataAsync();
        }

        [RelayCommand]
        public async Task GridDoubleClick()
        {
            // Double-click reuses Edit, which returns without opening a window when no Location is
            // selected.
            await Edit();
            await Task.CompletedTask;
        }
    }
}
