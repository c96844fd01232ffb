/*
 * Lists users page by page in a grid and offers add, edit, delete, paging and search commands.
 * Every load goes through LoadDataAsync, which asks the user service for the page given by
 * CurrentPage, PageSize and SearchQuery. It then replaces Items and takes CurrentPage and
 * TotalPages from the reply. Paging and search commands only adjust those properties before
 * reloading, so each request carries their values at that moment. The selected user decides
 * whether Edit and Delete can run, and a User change event triggers the same reload.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Services;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Events;
using Shared.Interfaces;
using Shared.Wpf.Common;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Backoffice.UI.Views;

namespace Backoffice.UI.ViewModels;

public partial class UserIndexVM : ObservableObject, IEntityIndexVM<User>
{
    private readonly IEntityEventStore _entityEventStore;
    private readonly IMessageDialogManager _messageDialogManager;
    private readonly ApiUserService _userService;
    private readonly IUIThreadHelper _uiThreadHelper;

    /// <summary>
    /// Changing the selection re-queries CanExecute for Edit and Delete, so their buttons enable
    /// only while a row is selected.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(EditCommand))]
    [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
    User selectedItem;

    public ObservableCollection<User> Items { get; } = new();

    public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

    public UserIndexVM(IEntityEventStore entityEventStore, IMessageDialogManager messageDialogManager, ApiUserService userService, IUIThreadHelper uiThreadHelper)
    {
        _entityEventStore = entityEventStore;
        _messageDialogManager = messageDialogManager;
        _userService = userService;
        _uiThreadHelper = uiThreadHelper;

        // Columns bind to User properties through nameof, and star widths give Name and Email each
        // twice the share of Username.
        ColumnDefinitions = new ObservableCollection<DataGridColumnModel>
        {
            new TextDataGridColumnModel{Header = "Utilizador", Width = "*", Binding = nameof(User.Username)},
            new TextDataGridColumnModel{Header = "Nome", Width = "2*", Binding = nameof(User.Name)},
            new TextDataGridColumnModel{Header = "E-mail", Width = "2*", Binding = nameof(User.Email)},
            new BoolSymbolDataGridColumnModel{Header = "Ativo", Width = "Auto", Binding = nameof(User.Active)},
        };

        // Any change to a User reloads the current page with the current search, including changes
        // saved from the detail window opened by Add or Edit. The handler holds the view model
        // only weakly, so a closed one can be freed.
        var weakSelf = new WeakReference<UserIndexVM>(this);
        _entityEventStore.RegisterHandler<EntityChangedEvent<User>>(evt =>
        {
            if (weakSelf.TryGetTarget(out var self))
            {
                _ = self.LoadDataAsync();
            }
        });

        // The first load is started without awaiting, because a constructor cannot await, and the
        // grid fills when the request completes.
        _ = LoadDataAsync();
    }

    #region Pagination
    [ObservableProperty]
    int currentPage = 1;

    [ObservableProperty]
    int totalPages = 1;

    /// <summary>
    /// Sent as the page size on every request.
    /// </summary>
    [ObservableProperty]
    int pageSize = 1000;
    #endregion

    #region SearchText
    [ObservableProperty]
    string searchQuery = string.Empty;
    #endregion

    private async Task LoadDataAsync()
    {
        // The whole load, including the service call, runs through the UI-thread helper, so
        // clearing and refilling Items and setting the bound properties happen on the thread the
        // view reads them from.
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            var result = await _userService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery);
            Items.Clear();
            // The service's page number overwrites the requested one, so a value like -1 from
            // GoLast is replaced by the page actually returned.
            CurrentPage = result.CurrentPage;
            TotalPages = result.TotalPages;
            foreach (var item in result.Items)
            {
                Items.Add(item);
            }
        });
    }
    [RelayCommand(CanExecute = nameof(CanAdd))]
    public async Task Add()
    {
        // ShowDialog blocks until the window closes; this command does not reload, leaving that to
        // the change event.
        var win = new UserDetailWindow();
        win.ShowDialog();
        await Task.CompletedTask;
    }
    protected bool CanAdd()
    {
        return true;
    }

    [RelayCommand(CanExecute = nameof(CanEdit))]
    public async Task Edit()
    {
        // Repeats the CanEdit check because the method can also be called directly, as
        // GridDoubleClick does.
        if (SelectedItem is null)
            return;

        var win = new UserDetailWindow(SelectedItem.Id);
        win.ShowDialog();
        await Task.CompletedTask;
    }
    protected bool CanEdit()
    {
        return SelectedItem is not null;
    }

    [RelayCommand(CanExecute = nameof(CanDelete))]
    public async Task Delete()
    {
        if (SelectedItem is null)
            return;

        // Only an explicit Yes goes on to delete; any other answer leaves the user untouched.
        var result = _messageDialogManager.Show(
            "Tem a certeza que quer apagar este utilizador?",
            "Confirmação",
            MessageDialogButton.YesNo,
            MessageDialogIcon.Question);

        if (result != MessageDialogResult.Yes)
            return;

        // On failure the service's message is shown and the method returns before reloading, so
        // the grid keeps its current rows.
        try
        {
            await _userService.DeleteAsync(SelectedItem);
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show("Não foi possível apagar o utilizador: " + ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            return;
        }
        await LoadDataAsync();
    }
    protected bool CanDelete()
    {
        return SelectedItem is not null;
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
        // -1 is sent as the page number; the page shown is whatever the service returns in
        // CurrentPage.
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
        // The view passes the page as object and it is unboxed here, so it must be a boxed int or
        // the cast throws InvalidCastException.
        CurrentPage = (int)page;
        await LoadDataAsync();
    }


    [RelayCommand]
    public async Task Refresh()
    {
        await LoadDataAsync();
        return;
    }

    [RelayCommand]
    public async Task GridDoubleClick(User selectedUser)
    {
        // Edit reads SelectedItem, so the window opens for the selected row, not through the
        // selectedUser argument.
        await Edit();
    }

    protected void EditUser(User selectedUser)
    {
        // Show, unlike ShowDialog in Add and Edit, opens the window without blocking the caller.
        var app = new UserDetailWindow(selectedUser.Id);
        app.Show();
    }
    #region Search
    [RelayCommand]
    public async Task Search()
    {
        // Search keeps the current page rather than going back to the first one; the page in the
        // service's reply then applies.
        await LoadDataAsync();
        return;
    }
    #endregion
}
