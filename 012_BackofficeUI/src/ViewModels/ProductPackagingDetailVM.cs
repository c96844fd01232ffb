/*
 * Backs a dialog for editing a product packaging and its list of packaging lines. The constructor
 * wraps the given entity, or a new one, in a model. The line commands open a nested line dialog
 * and append to or replace entries in the model's line collection. Save turns the model back into
 * an entity, validates it and raises RequestClose with true and that entity. Cancel raises it with
 * false and null, so nothing closes unless a listener handles the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using CloneExtensions;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.ViewModels;

public partial class ProductPackagingDetailVM : ObservableObject
{
    #region Eventos
    /// <summary>
    /// The flag tells whether the user saved; the entity is the validated packaging on save and
    /// null on cancel.
    /// </summary>
    public event Action<bool, ProductPackaging>? RequestClose;
    #endregion

    #region Managers
    private readonly IMessageDialogManager _messageDialogManager;
    #endregion Managers

    [ObservableProperty]
    private ProductPackagingModel productPackagingModel = new();

    /// <summary>
    /// Changing the selection re-evaluates the Edit and Remove commands, whose CanExecute checks
    /// require a non-null selection.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(EditProductPackagingLineCommand))]
    [NotifyCanExecuteChangedFor(nameof(RemoveProductPackagingLineCommand))]
    private ProductPackagingLineModel? selectedProductPackagingLine;

    public ProductPackagingDetailVM(ProductPackaging? productPackaging = null) 
    {
        _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();

        // The returned task is discarded so the constructor does not wait; ProductPackagingModel
        // keeps its default empty instance until initialization reaches the assignment.
        _ = InitializeAsync(productPackaging);
    }

    private async Task InitializeAsync(ProductPackaging? productPackaging)
    {
        await RefreshDataAsync();

        // A null argument means a new packaging is being created, so the model wraps a fresh
        // entity.
        if (productPackaging is null)
        {
            ProductPackagingModel = new(new ProductPackaging());
        }
        else
        {
            ProductPackagingModel = new(productPackaging);
        }
    }

    public async Task RefreshDataAsync()
    {
        await Task.CompletedTask;
    }

    /// <summary>
    /// Stops at the first failed rule after showing an error dialog, so each save attempt reports
    /// one problem; an empty name with zero quantity reports only the name.
    /// </summary>
    protected bool Validate(ProductPackaging productPackaging)
    {
        if (string.IsNullOrWhiteSpace(productPackaging.Name))
        {
            _messageDialogManager.Show("Nome inválido ou vazio", "Erro Validação", Shared.Client.Enums.MessageDialogButton.OK, Shared.Client.Enums.MessageDialogIcon.Error);
            return false;
        }

        if (productPackaging.Quantity <= 0)
        {
            _messageDialogManager.Show("Quantidade inválida ou vazia", "Erro Validação", Shared.Client.Enums.MessageDialogButton.OK, Shared.Client.Enums.MessageDialogIcon.Error);
            return false;
        }

        // A null line collection counts as zero lines and fails like an empty one.
        if ((productPackaging.ProductPackagingLines?.Count ?? 0) == 0)
        {
            _messageDialogManager.Show("Sem Materiais de Embalamento", "Erro Validação", Shared.Client.Enums.MessageDialogButton.OK, Shared.Client.Enums.MessageDialogIcon.Error);
            return false;
        }

        return true;
    }

    #region Métodos auxiliares Dialogs
    /// <summary>
    /// Opens the line dialog modally and returns its Result only when the dialog returned true and
    /// Result is set; cancel or close yields null.
    /// </summary>
    private ProductPackagingLine? ShowProductPackagingLineDetailDialog(ProductPackagingLine? productPackagingLine = null)
    {
        // Passes the distinct product ids of the current lines, plus the line to edit, which is
        // null when adding.
        var productionPackagingModel = new Views.ProductPackagingLineDetailDialog(
            ProductPackagingModel.ProductPackagingLines.Select(l => l.Product.Id!.Value).Distinct().ToList(), productPackagingLine);
        var dialogResult = productionPackagingModel.ShowDialog();
        if (dialogResult.HasValue && dialogResult == true && productionPackagingModel.Result != null)
        {
            return productionPackagingModel.Result;
        }
        return null;
    }
    #endregion

    #region Commands
    [RelayCommand]
    private void AddProductPackagingLine()
    {
        var result = ShowProductPackagingLineDetailDialog();

        if (result is null)
        {
            // Cancel or did not validate
            return;
        }

        ProductPackagingModel.ProductPackagingLines.Add(new(result));

    }

    #region Grid

    [RelayCommand]
    protected void GridDoubleClick()
    {
        // Double-click reuses the edit path, which returns when nothing is selected.
        EditProductPackagingLine();
    }

    [RelayCommand(CanExecute = nameof(CanEditProductPackagingLine))]
    private void EditProductPackagingLine()
    {
        if (SelectedProductPackagingLine is null)
        {
            return;
        }

        // The dialog works on a clone, so a cancelled dialog leaves the selected line as it was.
        var toEdit = SelectedProductPackagingLine.GetProductPackagingLine().GetClone();

        var result = ShowProductPackagingLineDetailDialog(toEdit);

        if (result is null)
        {
            // Cancel or did not validate
            return;
        }

        // The line is found in the collection by reference; if it is no longer there, the edited
        // result is dropped. Replacing by index keeps the row in the same position.
        int indexToReplace = ProductPackagingModel.ProductPackagingLines.IndexOf(SelectedProductPackagingLine);

        if (indexToReplace != -1)
        {
            ProductPackagingModel.ProductPackagingLines[indexToReplace] = new(result);
        }
    }

    private bool CanEditProductPackagingLine()
    {
        return !(SelectedProductPackagingLine is null);
    }

    [RelayCommand(CanExecute = nameof(CanRemoveProductPackagingLine))]
    private void RemoveProductPackagingLine()
    {
        if (SelectedProductPackagingLine is null)
        {
            return;
        }

        ProductPackagingModel.ProductPackagingLines.Remove(SelectedProductPackagingLine);
    }
    private bool CanRemoveProductPackagingLine()
    {
        return !(SelectedProductPackagingLine is null);
    }
    #endregion Grid

    #region Save/Cancel
    [RelayCommand]
    private void Save()
    {
        // Validation runs on the entity built from the model; when it fails the dialog stays open.
        var productPackaging = ProductPackagingModel.GetProductPackaging();

        if(!Validate(productPackaging))
        {
            return;
        }

        RequestClose?.Invoke(true, productPackaging); 
    }

    [RelayCommand]
    private void Cancel()
    {
        RequestClose?.Invoke(false, null);
    }
    #endregion Save/Cancel
    #endregion Commands
}
