/*
 * Edits one bill of materials inside a modal dialog and hands the result back through RequestClose
 * instead of storing it. The constructor starts InitializeAsync without awaiting it, so BomModel
 * stays an empty default until the activity statuses have loaded and the real model is built. The
 * line commands open BOMLineDetailDialog, put the returned line into BomModel.Lines and renumber
 * every line. Save reads the model back into a BOM, validates it and raises RequestClose(true,
 * bom); Cancel raises RequestClose(false, null).
 */
using CloneExtensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;

namespace Backoffice.UI.ViewModels;

/// <summary>
/// A product's bill of materials in a dialog: name, base quantity, state and its lines, each line
/// edited in BOMLineDetailDialog. Save hands the BOM back to the product screen, which stores it.
/// </summary>
public partial class BOMDetailVM : ObservableObject
{
    /// <summary>
    /// The flag is true on save, and then the BOM carries the edits. On cancel it is false and the
    /// BOM is null.
    /// </summary>
    public event Action<bool, BOM>? RequestClose;

    private readonly IMessageDialogManager _messageDialogManager;
    private readonly IActivityStatusService _activityStatusService;

    [ObservableProperty]
    private List<ActivityStatus> activityStatuses = [];

    [ObservableProperty]
    private BOMModel bomModel = new();

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(EditBOMLineCommand))]
    [NotifyCanExecuteChangedFor(nameof(RemoveBOMLineCommand))]
    private BOMLineModel? selectedBOMLine;

    /// <summary>
    /// A null bom opens the dialog for a new BOM. Loading continues after the constructor returns.
    /// </summary>
    public BOMDetailVM(BOM? bom = null)
    {
        _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
        _activityStatusService = ServiceLocator.GetRequiredService<IActivityStatusService>();
        _ = InitializeAsync(bom);
    }

    private async Task InitializeAsync(BOM? bom)
    {
        ActivityStatuses = await _activityStatusService.GetAllAsync();
        // A missing BOM is replaced by a new one with base quantity 1. If no status matches the
        // Id, the first status in the list is used.
        var model = new BOMModel(bom ?? new BOM { BaseQuantity = 1 });
        // The state is picked from the list by Id so the combo box shows it.
        model.ActivityStatus = ActivityStatuses.FirstOrDefault(a => a.Id == model.ActivityStatusId) ?? ActivityStatuses.FirstOrDefault()!;
        // BomModel is assigned only after its status is set, so the bindings see a complete model
        // in one change.
        BomModel = model;
    }

    /// <summary>
    /// Checks run in order (name, base quantity, line count) and only the first failure is shown. A
    /// null Lines list counts as zero lines.
    /// </summary>
    protected bool Validate(BOM bom)
    {
        if (string.IsNullOrWhiteSpace(bom.Name))
        {
            _messageDialogManager.Show("Nome inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
            return false;
        }
        if (bom.BaseQuantity <= 0)
        {
            _messageDialogManager.Show("Quantidade base inválida ou vazia", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
            return false;
        }
        if ((bom.Lines?.Count ?? 0) == 0)
        {
            _messageDialogManager.Show("Sem linhas", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Products already on the BOM are left out of the line dialog's product search.
    /// </summary>
    private BOMLine? ShowBOMLineDetailDialog(BOMLine? bomLine = null)
    {
        // Every product on the other lines is excluded, but the edited line's own product stays
        // selectable. For example, with lines for products A, B and A and line B being edited,
        // excluded is [A]. When adding, bomLine is null, so every product already on the BOM is
        // excluded.
        var excluded = BomModel.Lines.Where(l => l.Product?.Id != null && l.Product.Id != bomLine?.ProductId)
            .Select(l => l.Product.Id!.Value).Distinct().ToList();
        var dialog = new Views.BOMLineDetailDialog(excluded, bomLine);
        // A line comes back only when the dialog closed with true; anything else gives null and
        // the caller changes nothing.
        return dialog.ShowDialog() == true ? dialog.Result : null;
    }

    /// <summary>
    /// Line numbers follow list position starting at 1. Removing the second of three lines leaves
    /// lines numbered 1 and 2.
    /// </summary>
    private void RenumberLines()
    {
        for (int i = 0; i < BomModel.Lines.Count; i++)
            BomModel.Lines[i].LineNumber = i + 1;
    }

    [RelayCommand]
    private void AddBOMLine()
    {
        var result = ShowBOMLineDetailDialog();
        if (result is null) return;
        BomModel.Lines.Add(new BOMLineModel(result));
        RenumberLines();
    }

    [RelayCommand]
    private void GridDoubleClick() => EditBOMLine();

    /// <summary>
    /// The command is enabled only while a line is selected. Changing SelectedBOMLine re-evaluates
    /// it.
    /// </summary>
    [RelayCommand(CanExecute = nameof(HasSelectedBOMLine))]
    private void EditBOMLine()
    {
        if (SelectedBOMLine is null) return;
        // A copy is edited, so cancelling the dialog leaves the line as it was.
        var result = ShowBOMLineDetailDialog(SelectedBOMLine.GetBOMLine().GetClone());
        if (result is null) return;
        // The line is found by instance. If it is no longer in the list, the edit is dropped.
        int index = BomModel.Lines.IndexOf(SelectedBOMLine);
        if (index == -1) return;
        // The new model replaces the old line in place, so the line keeps its position.
        BomModel.Lines[index] = new BOMLineModel(result);
        RenumberLines();
    }

    [RelayCommand(CanExecute = nameof(HasSelectedBOMLine))]
    private void RemoveBOMLine()
    {
        if (SelectedBOMLine is null) return;
        BomModel.Lines.Remove(SelectedBOMLine);
        RenumberLines();
    }

    private bool HasSelectedBOMLine() => SelectedBOMLine is not null;

    [RelayCommand]
    private void Save()
    {
        // The id is copied from the status object chosen in the combo box, so the returned BOM
        // carries the user's choice.
        var bom = BomModel.GetBOM();
        bom.ActivityStatusId = bom.ActivityStatus?.Id;
        if (!Validate(bom)) return;
        RequestClose?.Invoke(true, bom);
    }

    [RelayCommand]
    private void Cancel()
    {
        // Listeners must not use the BOM when the flag is false.
        RequestClose?.Invoke(false, null!);
    }
}
