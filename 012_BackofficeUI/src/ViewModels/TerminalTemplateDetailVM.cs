/*
 * Backs a WPF screen for editing one terminal template and the ordered list of terminal screens it
 * contains. Two observable collections split active terminal screens into available and chosen,
 * and double-click commands and drag-and-drop move items between them. Save stamps each chosen
 * item's SortOrder from its position before handing the template to the service. Construction
 * starts InitializeAsync, which fills the available list and then either starts a blank template
 * or loads one by id. Loading, New, Duplicate, Delete and the navigation commands all replace
 * TerminalTemplateModel, which re-evaluates whether Duplicate and Delete can run.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using GongSolutions.Wpf.DragDrop;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;

namespace Backoffice.UI.ViewModels;

public partial class TerminalTemplateDetailVM : ObservableObject, IDropTarget
{
    #region Injected

    private readonly IMessageDialogManager _messageDialogManager;
    private readonly ITerminalTemplateService _terminalTemplateService;
    private readonly ITerminalScreenService _terminalScreenService;
    private readonly IUIThreadHelper _uiThreadHelper;

    #endregion

    /// <summary>
    /// Replacing this model raises CanExecuteChanged on Duplicate and Delete, because both depend
    /// on whether its Id is set.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(DuplicateCommand), nameof(DeleteCommand))]
    private TerminalTemplateModel terminalTemplateModel = new();

    /// <summary>
    /// Holds the active terminal screens not yet in the template, each wrapped in a new
    /// TerminalTemplateScreen. RefreshAvailableTerminalTemplateScreensAsync clears and rebuilds it.
    /// </summary>
    [ObservableProperty]
    public ObservableCollection<TerminalTemplateScreen> availableTerminalTemplateScreens = [];

    /// <summary>
    /// Holds the screens in the template. Their order here becomes SortOrder on Save.
    /// </summary>
    [ObservableProperty]
    public ObservableCollection<TerminalTemplateScreen> chosenTerminalTemplateScreens = [];

    /// <summary>
    /// A view over the available collection, sorted by screen name, so the grid shows a stable
    /// order however items were added or moved back.
    /// </summary>
    [ObservableProperty]
    public CollectionViewSource availableTerminalTemplateScreensView;

    [ObservableProperty]
    public TerminalTemplateScreen selectedAvailableTerminalTemplateScreen;

    [ObservableProperty]
    public TerminalTemplateScreen selectedChosenTerminalTemplateScreen;

    /// <summary>
    /// Without an id the screen starts on a new, unsaved template. With an id it loads that
    /// template.
    /// </summary>
    public TerminalTemplateDetailVM(Guid? terminalTemplateId = null)
    {
        _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
        _terminalTemplateService = ServiceLocator.GetRequiredService<ITerminalTemplateService>();
        _terminalScreenService = ServiceLocator.GetRequiredService<ITerminalScreenService>();
        _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();

        this.AvailableTerminalTemplateScreensView = new CollectionViewSource();
        // The sort uses the nested path TerminalScreen.Name, so every available item needs its
        // TerminalScreen set, which the refresh does.
        this.AvailableTerminalTemplateScreensView.SortDescriptions.Add(new System.ComponentModel.SortDescription("TerminalScreen.Name",System.ComponentModel.ListSortDirection.Ascending));
        AvailableTerminalTemplateScreensView.Source = AvailableTerminalTemplateScreens;

        // InitializeAsync is not awaited, so the constructor returns before any data arrives.
        // Failures surface through InitializeAsync's own catch as a dialog.
        _ = InitializeAsync(terminalTemplateId);
    }

    /// <summary>
    /// Sets the drag effect to Move or None. Payloads that are not a TerminalTemplateScreen are
    /// refused, and so are drags from another drag-drop context.
    /// </summary>
    void IDropTarget.DragOver(IDropInfo dropInfo)
    {
        var sourceItem = dropInfo.Data as TerminalTemplateScreen;
        var targetItem = dropInfo.Data as TerminalTemplateScreen;

        if (sourceItem == null || targetItem == null)
        {
            dropInfo.Effects = DragDropEffects.None;
            return;
        }

        if (sourceItem != targetItem)
        {
            dropInfo.Effects = DragDropEffects.None;
            return;
        }

        if (!dropInfo.IsSameDragDropContextAsSource)
        {
            dropInfo.Effects = DragDropEffects.None;
            return;
        }

        // A target may be a ListCollectionView over the real list, such as the sorted available
        // view. It is unwrapped to its ObservableCollection so it can be compared with this
        // class's fields.
        ObservableCollection<TerminalTemplateScreen> targetCollection = null;

        if (dropInfo.TargetCollection is ListCollectionView lcv)
        {
            targetCollection = lcv.SourceCollection as ObservableCollection<TerminalTemplateScreen>;
        }
        else
        {
            targetCollection = dropInfo.TargetCollection as ObservableCollection<TerminalTemplateScreen>;
        }

        // A drag within the available list's own control is refused, since that list is shown
        // sorted by name. Drops onto the chosen list get a highlight adorner instead.
        if (targetCollection == AvailableTerminalTemplateScreens)
        {
            if (dropInfo.VisualTarget == dropInfo.DragInfo.VisualSource)
            {
                dropInfo.Effects = DragDropEffects.None;
                return;
            }
        }
        else
        {
            // Drop reads this adorner to choose between inserting at a position and appending.
            dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
        }

        dropInfo.Effects = DragDropEffects.Move;
    }

    /// <summary>
    /// Moves the dragged item by removing it from its source collection and adding it to the
    /// target. Both sides are unwrapped from any ListCollectionView, the same way DragOver does it.
    /// </summary>
    void IDropTarget.Drop(IDropInfo dropInfo)
    {
        var sourceItem = dropInfo.Data as TerminalTemplateScreen;
        var targetItem = dropInfo.Data as TerminalTemplateScreen;

        if (sourceItem == null || targetItem == null)
        {
            dropInfo.Effects = DragDropEffects.None;
            return;
        }

        if (sourceItem != targetItem)
        {
            return;
        }

        ObservableCollection<TerminalTemplateScreen> sourceCollection = null;

        if (dropInfo.DragInfo.SourceCollection is ListCollectionView lcv)
        {
            sourceCollection = lcv.SourceCollection as ObservableCollection<TerminalTemplateScreen>;
        }
        else
        {
            sourceCollection = dropInfo.DragInfo.SourceCollection as ObservableCollection<TerminalTemplateScreen>;
        }

        ObservableCollection<TerminalTemplateScreen> targetCollection = null;

        if (dropInfo.TargetCollection is ListCollectionView lcv2)
        {
            targetCollection = lcv2.SourceCollection as ObservableCollection<TerminalTemplateScreen>;
        }
        else
        {
            targetCollection = dropInfo.TargetCollection as ObservableCollection<TerminalTemplateScreen>;
        }

        // If either side is not one of the observable collections, nothing is removed or added.
        if (sourceCollection == null || targetCollection == null)
        {
            return;
        }

        // The index is captured before removal so a move within the same list can adjust the
        // insert point.
        var sourceIndex = sourceCollection.IndexOf(sourceItem);
        sourceCollection.Remove(sourceItem);

        // When DragOver set no adorner, as for the available list, the item is appended and the
        // sorted view places it.
        if (dropInfo.DropTargetAdorner == null)
        {
            targetCollection.Add(sourceItem);
        }
        else
        {
            if (dropInfo.InsertPosition == RelativeInsertPosition.BeforeTargetItem)
            {
                // InsertIndex counts positions with the dragged item still in place. Example:
                // moving index 1 to before index 4 in the same list; after removal the old index 4
                // sits at 3, so the item is inserted at 3.
                var insertIndex = dropInfo.InsertIndex;
                if (sourceCollection == targetCollection && sourceIndex >= 0 && sourceIndex < insertIndex)
                {
                    insertIndex--;
                }
                targetCollection.Insert(insertIndex, sourceItem);
            }
            else
            {
                // Any other insert position appends the item to the end of the target list.
                targetCollection.Add(sourceItem);
            }
        }
    }

    /// <summary>
    /// Errors from loading, including a template that is not found, are shown in a message dialog.
    /// They do not escape the task the constructor leaves unawaited.
    /// </summary>
    private async Task InitializeAsync(Guid? terminalTemplateId)
    {
        try
        {
            await RefreshDataAsync();

            if (terminalTemplateId == null)
            {
                await PrepareNewTerminalTemplateAsync();
            }
            else
            {
                await LoadTerminalTemplateAsync(terminalTemplateId.Value);
            }
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show(ex.Message, string.Empty, MessageDialogButton.OK, MessageDialogIcon.Asterisk);
        }
    }

    /// <summary>
    /// At this point the chosen list is still empty, so every active screen goes into the available
    /// list.
    /// </summary>
    private async Task RefreshDataAsync()
    {
        await Task.WhenAll(RefreshAvailableTerminalTemplateScreensAsync());
    }

    private async Task RefreshAvailableTerminalTemplateScreensAsync()
    {
        // Both the fetch and the rebuild of the bound collection run through the UI thread helper.
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            // get all terminal screens and exclude the ones already chosen
            var allTSs = await _terminalScreenService.GetAllAsync();
            // Drops screens already chosen, matched by TerminalScreenId, and inactive ones. The
            // order here does not matter, because the view sorts by name.
            var ttss = allTSs.Where(ts => !ChosenTerminalTemplateScreens.Any(tts => tts.TerminalScreenId == ts.Id)).Where(ts => ts.IsActive).ToList();

            AvailableTerminalTemplateScreens.Clear();
            foreach (var ts in ttss)
            {
                // Only the screen id and its navigation object are set. Other fields keep their
                // defaults until Save assigns SortOrder.
                var ttScreen = new TerminalTemplateScreen
                {
                    TerminalScreenId = ts.Id,
                    TerminalScreen = ts
                };

                AvailableTerminalTemplateScreens.Add(ttScreen);
            }
        });
    }

    /// <summary>
    /// Chosen items are cleared before the refresh so every active screen returns to the available
    /// list.
    /// </summary>
    private async Task PrepareNewTerminalTemplateAsync()
    {
        TerminalTemplateModel = new TerminalTemplateModel();
        ChosenTerminalTemplateScreens.Clear();
        await RefreshAvailableTerminalTemplateScreensAsync();
    }

    /// <summary>
    /// Copies the current fields, clears Id so the next Save creates a new record, and appends a
    /// suffix to the name. The chosen list is left as it is, so Save sends it with the copy. A null
    /// Id disables Duplicate and Delete.
    /// </summary>
    private void DuplicateTerminalTemplate()
    {
        var terminalTemplate = this.TerminalTemplateModel.GetTerminalTemplate();
        terminalTemplate.Id = null;
        terminalTemplate.Name = $"{terminalTemplate.Name} (copia)";

        TerminalTemplateModel = new TerminalTemplateModel(terminalTemplate);
    }

    /// <summary>
    /// The includes load the join rows and each row's TerminalScreen. A missing template throws;
    /// InitializeAsync and Save catch that. The available list is refreshed after the chosen list
    /// is filled, so chosen screens are excluded from it.
    /// </summary>
    protected async Task LoadTerminalTemplateAsync(Guid terminalTemplateId)
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            var includes = new string[] { nameof(TerminalTemplate.TerminalTemplateScreens), $"{nameof(TerminalTemplate.TerminalTemplateScreens)}.{nameof(TerminalTemplateScreen.TerminalScreen)}" };
            var terminalTemplate = await _terminalTemplateService.FindByIdAsync(terminalTemplateId, includes)
                ?? throw new Exception($"Modelo de terminal não encontrado");

            this.TerminalTemplateModel = new TerminalTemplateModel(terminalTemplate);

            if (terminalTemplate.TerminalTemplateScreens != null)
            {
                // Join rows whose screen is missing or inactive are left out. The rest are ordered
                // by their stored SortOrder.
                var activeTTSS = terminalTemplate.TerminalTemplateScreens.Where(tts => tts.TerminalScreen != null && tts.TerminalScreen.IsActive).OrderBy(tts => tts.SortOrder);

                ChosenTerminalTemplateScreens.Clear();
                foreach (var ttScreen in activeTTSS)
                {
                    ChosenTerminalTemplateScreens.Add(ttScreen);
                }
            }
        });

        // refresh list of available Screens
        await RefreshAvailableTerminalTemplateScreensAsync();
    }

    /// <summary>
    /// The only rule is a non-blank name. On failure it shows an error dialog and returns false.
    /// </summary>
    protected async Task<bool> Validate()
    {
        if (string.IsNullOrWhiteSpace(TerminalTemplateModel.Name))
        {
            _messageDialogManager.Show("Nome inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
            return false;
        }

        return await Task.FromResult(true);
    }

    /// <summary>
    /// Moves the selected available screen to the end of the chosen list.
    /// </summary>
    [RelayCommand]
    protected void AvailableGridDoubleClick()
    {
        if (SelectedAvailableTerminalTemplateScreen == null)
            return;

        ChosenTerminalTemplateScreens.Add(SelectedAvailableTerminalTemplateScreen);
        AvailableTerminalTemplateScreens.Remove(SelectedAvailableTerminalTemplateScreen);
    }

    /// <summary>
    /// Returns the selected chosen screen to the available list, where the sorted view shows it by
    /// name.
    /// </summary>
    [RelayCommand]
    protected void ChosenGridDoubleClick()
    {
        if (SelectedChosenTerminalTemplateScreen == null)
            return;

        AvailableTerminalTemplateScreens.Add(SelectedChosenTerminalTemplateScreen);
        ChosenTerminalTemplateScreens.Remove(SelectedChosenTerminalTemplateScreen);
    }

    #region RelayCommands

    /// <summary>
    /// Renumbers the chosen screens by position, so [A, B, C] get SortOrder 0, 1, 2, and saves. It
    /// then reloads by the returned Id, which refreshes both lists and enables Duplicate and
    /// Delete. On failure the message of every exception in the InnerException chain is shown, one
    /// per line.
    /// </summary>
    [RelayCommand]
    public async Task Save()
    {
        if (!await Validate())
            return;

        var terminalTemplate = TerminalTemplateModel.GetTerminalTemplate();
        var tempTTSS = ChosenTerminalTemplateScreens.Select((item, index) =>
        {
            item.SortOrder = index;
            return item;
        }).ToList();

        terminalTemplate.TerminalTemplateScreens = tempTTSS;

        // Chosen before saving, because afterwards the returned template's Id is used and the
        // new-or-existing distinction is gone.
        var message = terminalTemplate.Id == null ? "Registo Criado!" : "Registo Atualizado!";

        try
        {
            terminalTemplate = await _terminalTemplateService.SaveAsync(terminalTemplate);

            await LoadTerminalTemplateAsync(terminalTemplate.Id.Value);

            _messageDialogManager.Show(message, "Successo", MessageDialogButton.OK, MessageDialogIcon.Information);
        }
        catch (Exception ex)
        {
            var errorMessage = new System.Text.StringBuilder();

            while (ex != null)
            {
                errorMessage.AppendLine(ex.Message);
                ex = ex.InnerException;
            }

            _messageDialogManager.Show("Erro: " + errorMessage, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
        }
    }

    [RelayCommand]
    private async Task New()
    {
        await PrepareNewTerminalTemplateAsync();
    }

    protected bool CanDuplicate()
    {
        // Only a saved record can be duplicated.
        return TerminalTemplateModel.Id != null;
    }

    [RelayCommand(CanExecute = nameof(CanDuplicate))]
    private void Duplicate()
    {
        DuplicateTerminalTemplate();
    }

    protected bool CanDelete()
    {
        // Only a saved record can be deleted.
        return TerminalTemplateModel.Id != null;
    }

    /// <summary>
    /// Runs only after the user confirms with OK. A successful delete leaves the screen on a blank
    /// new template, and an error is shown without changing the screen.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanDelete))]
    private async Task Delete()
    {
        if (_messageDialogManager.Show("Tem a certeza que quer apagar este modelo?", "Confirmação", MessageDialogButton.OKCancel, MessageDialogIcon.Question) != MessageDialogResult.OK)
        {
            return;
        }

        try
        {
            var terminalTemplate = TerminalTemplateModel.GetTerminalTemplate();

            await _terminalTemplateService.DeleteAsync(terminalTemplate);

            await PrepareNewTerminalTemplateAsync();
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show("Erro ao apagar modelo: " + ex.Message, "Apagar Modelo de Terminal", MessageDialogButton.OK, MessageDialogIcon.Error);
        }
    }

    /// <summary>
    /// Loads the record the service reports as first. It does nothing when there is none or when
    /// that record is already shown.
    /// </summary>
    [RelayCommand]
    private async Task First()
    {
        var terminalTemplate = await _terminalTemplateService.GetFirstAsync();

        if (terminalTemplate == null || terminalTemplate.Id == this.TerminalTemplateModel.Id)
            return;

        await LoadTerminalTemplateAsync(terminalTemplate.Id.Value);
    }

    [RelayCommand]
    private async Task Next()
    {
        // Next needs a saved current record to step from. A null result, or the same record,
        // leaves the screen unchanged.
        if (this.TerminalTemplateModel.Id == null)
            return;

        var terminalTemplate = await _terminalTemplateService.GetNextAsync(this.TerminalTemplateModel.Id.Value);

        if (terminalTemplate == null || terminalTemplate.Id == this.TerminalTemplateModel.Id)
            return;

        await LoadTerminalTemplateAsync(terminalTemplate.Id.Value);
    }

    [RelayCommand]
    private async Task Previous()
    {
        // Previous follows the same rules as Next, in the other direction.
        if (this.TerminalTemplateModel.Id == null)
            return;

        var terminalTemplate = await _terminalTemplateService.GetPreviousAsync(this.TerminalTemplateModel.Id.Value);

        if (terminalTemplate == null || terminalTemplate.Id == this.TerminalTemplateModel.Id)
            return;

        await LoadTerminalTemplateAsync(terminalTemplate.Id.Value);
    }

    [RelayCommand]
    private async Task Last()
    {
        // Loads the record the service reports as last. It does nothing when there is none or when
        // that record is already shown.
        var terminalTemplate = await _terminalTemplateService.GetLastAsync();

        if (terminalTemplate == null || terminalTemplate.Id == this.TerminalTemplateModel.Id)
            return;

        await LoadTerminalTemplateAsync(terminalTemplate.Id.Value);
    }
    #endregion
}
