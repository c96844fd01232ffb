/*
 * Shows every location the location service returns as a tickable list, lets the user narrow it by
 * search text and reports the ticked locations back through RequestClose. Each load snapshots the
 * ticked Ids, clears Items and rebuilds new SelectableItem wrappers on the UI thread, re-ticking
 * those Ids. Wrappers added to Items get a PropertyChanged handler, so a tick or a collection
 * change raises HasAnySelectedItems, which in turn refreshes ConfirmCommand's enabled state. A
 * location change event from the entity event store triggers the same reload.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Interfaces;
using Shared.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.Collections.ObjectModel;

namespace Shared.Client.Wpf.ViewModels
{
    public partial class LocationMultiselectVM : ObservableObject
    {
        private readonly ILocationService _locationService;
        private readonly IEntityEventStore _entityEventStore;
        private readonly IUIThreadHelper _uiThreadHelper;
        /// <summary>
        /// Filter and includes are passed unchanged to every GetAllAsync call; both may be null.
        /// </summary>
        private readonly LocationFilter _filter;
        private readonly string[] _includes;

        /// <summary>
        /// Computed on each read by scanning Items; it has no backing field, so its change
        /// notification is raised by hand from the collection and item handlers.
        /// </summary>
        public bool HasAnySelectedItems
        {
            get
            {
                return Items.Any(i => i.IsSelected);
            }
        }

        /// <summary>
        /// The bool tells whether the user confirmed; the list holds the ticked locations on
        /// confirm and is null on cancel.
        /// </summary>
        public event Action<bool, List<Location>> RequestClose;

        [ObservableProperty]
        private string searchQuery = string.Empty;

        public ObservableCollection<SelectableItem<Location>> Items { get; } = new ObservableCollection<SelectableItem<Location>>();

        public LocationMultiselectVM(
            LocationFilter filter = null,
            string[] includes = null
            )
        {
            this._locationService = ServiceLocator.GetRequiredService<ILocationService>();
            this._entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
            this._uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();

            this._filter = filter;
            this._includes = includes;

            Items.CollectionChanged += Items_CollectionChanged;
            PropertyChanged += LocationMultiselectVM_PropertyChanged;

            // Any location change reloads the whole list; the current selection carries over by
            // Id. The handler holds the view model only weakly and does nothing once it has asked
            // to close.
            var weakSelf = new WeakReference<LocationMultiselectVM>(this);
            var closed = false;
            // Any RequestClose, confirm or cancel, marks the list closed for the change handler
            // below.
            RequestClose += (_, _) => closed = true;
            _entityEventStore.RegisterHandler<EntityChangedEvent<Location>>(evt =>
            {
                if (!closed && weakSelf.TryGetTarget(out var self))
                {
                    _ = self.LoadDataAsync();
                }
            });

            _ = LoadDataAsync();
        }

        private void LocationMultiselectVM_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Ties the Confirm button's enabled state to HasAnySelectedItems, so ticking the first
            // item or unticking the last updates it.
            if (e.PropertyName == nameof(HasAnySelectedItems))
            {
                ConfirmCommand.NotifyCanExecuteChanged();
            }
        }

        void Items_CollectionChanged(object? sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    ((ObservableObject)item).PropertyChanged -= OnSelectableItemPropertyChanged;
                }
            }
            if (e.NewItems != null)
            {
                foreach (ObservableObject item in e.NewItems)
                {
                    ((ObservableObject)item).PropertyChanged += OnSelectableItemPropertyChanged;
                }
            }
            // Raised after every add, remove or clear, because adding or dropping ticked items can
            // flip the answer.
            OnPropertyChanged(nameof(HasAnySelectedItems));
        }

        private void OnSelectableItemPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            // Only IsSelected matters; other property changes on an item leave the selection state
            // alone.
            if (e.PropertyName == nameof(SelectableItem<object>.IsSelected))
            {
                OnPropertyChanged(nameof(HasAnySelectedItems));
            }
        }

        private List<Location> GetSelectedItems()
        {
            return Items
                .Where(i => i.IsSelected)
                .Select(i => i.Item)
                .ToList();
        }

        private async Task LoadDataAsync()
        {
            await this._uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // Taken before Items.Clear, since the clear discards the wrappers that hold the
                // ticks; for example, ticked Ids 3 and 7 are re-ticked on the rebuilt items, or
                // dropped if the service no longer returns them.
                var selectedIds = GetSelectedItems()
                    .Select(i => i.Id)
                    .ToList();

                var items = await this._locationService.GetAllAsync(this._filter, this._includes, false);

                // With a search text, only the locations whose code, name or producer code hold it
                // are listed, besides the ticked ones, so a search keeps the selection.
                var search = SearchQuery?.Trim();

                Items.Clear();
                foreach (var item in items.Where(l => string.IsNullOrEmpty(search) || selectedIds.Contains(l.Id)
                    || new[] { l.Code, l.Name, l.EggProducerCode }.Any(t => t != null && t.Contains(search, StringComparison.OrdinalIgnoreCase))))
                {
                    var selectableItem = new SelectableItem<Location>(item, selectedIds.Contains(item.Id));
                    Items.Add(selectableItem);
                }
            });
        }

        [RelayCommand]
        public void Cancel()
        {
            RequestClose?.Invoke(false, null);
        }

        [RelayCommand(CanExecute = nameof(CanConfirm))]
        public void Confirm()
        {
            var items = this.GetSelectedItems();
            // Returns without closing on an empty selection, so a confirmed result always carries
            // at least one location.
            if (items.Count == 0)
            {
                return;
            }
            RequestClose?.Invoke(true, items);
        }

        public bool CanConfirm()
        {
            return this.HasAnySelectedItems;
        }

        [RelayCommand]
        public async Task Refresh()
        {
            // Reloads using the current SearchQuery too, so a refresh with search text still shows
            // only matches and ticked items.
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task Search()
        {
            // Reloads with the same filter, includes and search text as Refresh.
            await LoadDataAsync();
        }

    }
}
