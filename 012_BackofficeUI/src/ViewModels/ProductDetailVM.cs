/*
 * Loads the lookup lists, then either a stored product or a blank one, and keeps the product's
 * fields in ProductModel and its packagings, mappings and BOMs in three observable collections
 * that the dialogs edit in memory. Nothing reaches the services until Save, which validates, saves
 * the product with its packagings, then uses the returned Id to save each BOM and mapping and
 * delete the ones removed, and finally reloads the product. SetProduct is the single place where a
 * product is shown: it resolves lookups, refills the collections and resets the removal lists. The
 * navigation commands move through stored products by loading each one again.
 */
using System.Collections.ObjectModel;
using System.Text;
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
/// One product: its fields, its packagings (ProductPackagingDetailDialog), its handling unit type
/// mappings (ProductHandlingUnitTypeMappingDetailDialog) and its BOMs (BOMDetailDialog). Save
/// stores the product with its packagings through IProductService, then each BOM through
/// IBOMService and each mapping through IProductHandlingUnitTypeMappingService.
/// </summary>
public partial class ProductDetailVM : ObservableObject
{
    /// <summary>
    /// Dotted navigation paths passed to FindByIdAsync, so a loaded product comes with its
    /// packaging lines, mappings and BOM lines plus their products, units and handling unit types.
    /// </summary>
    private static readonly string[] Includes =
    [
        nameof(Product.ProductPackagings),
        $"{nameof(Product.ProductPackagings)}.{nameof(ProductPackaging.ProductPackagingLines)}.{nameof(ProductPackagingLine.Product)}",
        $"{nameof(Product.ProductPackagings)}.{nameof(ProductPackaging.ProductPackagingLines)}.{nameof(ProductPackagingLine.UOM)}",
        $"{nameof(Product.ProductHandlingUnitTypeMappings)}.{nameof(ProductHandlingUnitTypeMapping.HandlingUnitType)}",
        $"{nameof(Product.ProductHandlingUnitTypeMappings)}.{nameof(ProductHandlingUnitTypeMapping.UOM)}",
        $"{nameof(Product.BOMs)}.{nameof(BOM.Lines)}.{nameof(BOMLine.Product)}",
        $"{nameof(Product.BOMs)}.{nameof(BOM.Lines)}.{nameof(BOMLine.UOM)}",
    ];

    private readonly IMessageDialogManager _messageDialogManager;
    private readonly IProductService _productService;
    private readonly IProductTypeService _productTypeService;
    private readonly IUOMService _uomService;
    private readonly IActivityStatusService _activityStatusService;
    private readonly IStockTrackingTypeService _stockTrackingTypeService;
    private readonly IEggProductionSystemService _eggProductionSystemService;
    private readonly IBOMService _bomService;
    private readonly IProductHandlingUnitTypeMappingService _productHandlingUnitTypeMappingService;

    // Stored BOMs and mappings taken off the product on this screen, deleted on save.
    private readonly List<BOM> _removedBOMs = [];
    private readonly List<ProductHandlingUnitTypeMapping> _removedMappings = [];

    /// <summary>
    /// Filled once by InitializeAsync before any product is shown; SetProduct matches Ids against
    /// these lists, so an empty list leaves that lookup null.
    /// </summary>
    [ObservableProperty] private List<ProductType> productTypes = [];
    [ObservableProperty] private List<UOM> uoms = [];
    [ObservableProperty] private List<ActivityStatus> activityStatuses = [];
    [ObservableProperty] private List<StockTrackingType> stockTrackingTypes = [];
    [ObservableProperty] private List<EggProductionSystem> eggProductionSystems = [];

    /// <summary>
    /// Replaced rather than mutated by SetProduct; each replacement re-evaluates Duplicate and
    /// Delete, which depend on its Id.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
    [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
    private ProductModel productModel = new();

    /// <summary>
    /// These hold the same instances as the loaded product; dialog edits swap items in place and
    /// Save reads them back from here, not from ProductModel.
    /// </summary>
    public ObservableCollection<ProductPackaging> ProductPackagings { get; } = [];
    public ObservableCollection<ProductHandlingUnitTypeMapping> ProductHandlingUnitTypeMappings { get; } = [];
    public ObservableCollection<BOM> BOMs { get; } = [];

    /// <summary>
    /// The edit and remove commands stay disabled until a row is selected.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(EditProductPackagingCommand), nameof(RemoveProductPackagingCommand))]
    private ProductPackaging? selectedProductPackaging;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(EditProductHandlingUnitTypeMappingCommand), nameof(RemoveProductHandlingUnitTypeMappingCommand))]
    private ProductHandlingUnitTypeMapping? selectedProductHandlingUnitTypeMapping;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(EditBOMCommand), nameof(RemoveBOMCommand))]
    private BOM? selectedBOM;

    public ProductDetailVM(Guid? productId = null)
    {
        _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
        _productService = ServiceLocator.GetRequiredService<IProductService>();
        _productTypeService = ServiceLocator.GetRequiredService<IProductTypeService>();
        _uomService = ServiceLocator.GetRequiredService<IUOMService>();
        _activityStatusService = ServiceLocator.GetRequiredService<IActivityStatusService>();
        _stockTrackingTypeService = ServiceLocator.GetRequiredService<IStockTrackingTypeService>();
        _eggProductionSystemService = ServiceLocator.GetRequiredService<IEggProductionSystemService>();
        _bomService = ServiceLocator.GetRequiredService<IBOMService>();
        _productHandlingUnitTypeMappingService = ServiceLocator.GetRequiredService<IProductHandlingUnitTypeMappingService>();

        // Not awaited, so the window opens before the data arrives; InitializeAsync catches its
        // own exceptions and shows them.
        _ = InitializeAsync(productId);
    }

    private async Task InitializeAsync(Guid? productId)
    {
        try
        {
            // Lookups load before the product because SetProduct needs them; if any call throws,
            // the product is never loaded and the default empty ProductModel stays.
            ProductTypes = await _productTypeService.GetAllAsync();
            Uoms = await _uomService.GetAllAsync();
            ActivityStatuses = await _activityStatusService.GetAllAsync();
            StockTrackingTypes = await _stockTrackingTypeService.GetAllAsync();
            EggProductionSystems = await _eggProductionSystemService.GetAllAsync();

            // A null id opens a blank product, and any other id loads that stored product.
            if (productId == null)
                PrepareNewProduct();
            else
                await LoadProductAsync(productId.Value);
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show(ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
        }
    }

    /// <summary>
    /// FirstOrDefault gives null when the Id is missing or unmatched; the ! only silences the
    /// nullable warning.
    /// </summary>
    private void SetProduct(Product product)
    {
        // Lookups are taken from the lists by Id so the combo boxes show them.
        product.ProductType = ProductTypes.FirstOrDefault(t => t.Id == product.ProductTypeId)!;
        product.UOM = Uoms.FirstOrDefault(u => u.Id == product.UOMId)!;
        product.ActivityStatus = ActivityStatuses.FirstOrDefault(a => a.Id == product.ActivityStatusId)!;
        product.StockTrackingType = StockTrackingTypes.FirstOrDefault(s => s.Id == product.StockTrackingTypeId)!;
        product.EggProductionSystem = EggProductionSystems.FirstOrDefault(e => e.Id == product.EggProductionSystemId)!;

        // Each collection is cleared before refilling, and a null navigation on the product counts
        // as empty.
        ProductPackagings.Clear();
        foreach (var item in product.ProductPackagings ?? []) ProductPackagings.Add(item);
        ProductHandlingUnitTypeMappings.Clear();
        foreach (var item in product.ProductHandlingUnitTypeMappings ?? []) ProductHandlingUnitTypeMappings.Add(item);
        BOMs.Clear();
        foreach (var item in product.BOMs ?? []) BOMs.Add(item);
        // Removals pending for the previous product are dropped, so they are never applied to the
        // one shown next.
        _removedBOMs.Clear();
        _removedMappings.Clear();

        // Assigned last, after the collections are ready, so bindings and command states refresh
        // against the complete product.
        ProductModel = new ProductModel(product);
    }

    private void PrepareNewProduct()
    {
        // New products start active.
        SetProduct(new Product { ActivityStatusId = ActivityStatuses.FirstOrDefault()?.Id });
    }

    private async Task LoadProductAsync(Guid productId)
    {
        // The exception is caught and shown by InitializeAsync or Save when they are the caller.
        var product = await _productService.FindByIdAsync(productId, Includes) ?? throw new Exception("Produto não encontrado");
        SetProduct(product);
    }

    /// <summary>
    /// Checks run in order (reference, name, type, unit) and only the first failure is shown.
    /// </summary>
    protected bool ValidateInputs()
    {
        string? error = null;
        if (string.IsNullOrWhiteSpace(ProductModel.Reference)) error = "Referência inválida ou vazia";
        else if (string.IsNullOrWhiteSpace(ProductModel.Name)) error = "Nome inválido ou vazio";
        else if (ProductModel.ProductType is null) error = "Tipo inválido ou vazio";
        else if (ProductModel.UOM is null) error = "Unidade inválida ou vazia";
        if (error == null) return true;
        _messageDialogManager.Show(error, "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
        return false;
    }

    /// <summary>
    /// Comparing Ids lets a product keep its own reference: editing product X with reference "A"
    /// finds X itself and passes, while a new product (Id null) fails on any match.
    /// </summary>
    protected async Task<bool> ValidateDatabase()
    {
        // The reference is unique among products.
        var other = await _productService.FindByReferenceAsync(ProductModel.Reference);
        if (other != null && other.Id != ProductModel.Id)
        {
            _messageDialogManager.Show("Referência já existe", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
            return false;
        }
        return true;
    }

    [RelayCommand]
    private async Task Save()
    {
        try
        {
            // Short-circuits, so the server lookup runs only after the local checks pass.
            if (!ValidateInputs() || !await ValidateDatabase()) return;

            var product = ProductModel.GetProduct();
            // Only the foreign keys travel with the save, not the lookup objects.
            product.ProductTypeId = product.ProductType?.Id;
            product.UOMId = product.UOM?.Id;
            product.ActivityStatusId = product.ActivityStatus?.Id;
            product.StockTrackingTypeId = product.StockTrackingType?.Id;
            product.EggProductionSystemId = product.EggProductionSystem?.Id;
            product.ProductType = null!;
            product.UOM = null!;
            product.ActivityStatus = null!;
            product.StockTrackingType = null!;
            product.EggProductionSystem = null!;
            // Packagings travel with the product, while BOMs and mappings are nulled out here
            // because they are saved separately below with the Id the product save returns.
            product.ProductPackagings = [.. ProductPackagings];
            product.BOMs = null!;
            product.ProductHandlingUnitTypeMappings = null!;
            // Chosen before saving, because the saved product will carry an Id either way.
            var message = product.Id == null ? "Registo Criado!" : "Registo Atualizado!";
            var saved = await _productService.SaveAsync(product) ?? throw new Exception("O produto não foi gravado");
            // New BOMs and mappings need this Id, since a new product has none until SaveAsync
            // returns.
            var productId = saved.Id!.Value;

            foreach (var bom in BOMs)
            {
                // Setting ProductId attaches BOMs added while the product was still new;
                // ActivityStatus is cleared so only the BOM itself is sent.
                bom.ProductId = productId;
                bom.ActivityStatus = null;
                await _bomService.SaveAsync(bom);
            }
            // Deletions run after the saves; a throw in either loop leaves the product saved,
            // skips the reload and keeps the removal lists for the next attempt.
            foreach (var bom in _removedBOMs)
                await _bomService.DeleteAsync(bom);

            foreach (var mapping in ProductHandlingUnitTypeMappings)
            {
                mapping.ProductId = productId;
                // When the navigation object is absent, the Id already on the mapping is kept, as
                // for mappings loaded without their includes.
                mapping.HandlingUnitTypeId = mapping.HandlingUnitType?.Id ?? mapping.HandlingUnitTypeId;
                mapping.UOMId = mapping.UOM?.Id ?? mapping.UOMId;
                // This clears navigations on the objects held in the collection; the reload below
                // replaces them with fresh ones.
                mapping.Product = null!;
                mapping.HandlingUnitType = null!;
                mapping.UOM = null!;
                await _productHandlingUnitTypeMappingService.SaveAsync(mapping);
            }
            foreach (var mapping in _removedMappings)
                await _productHandlingUnitTypeMappingService.DeleteAsync(mapping);

            // Reloading refreshes the collections with stored Ids and, through SetProduct, empties
            // the removal lists so the next save does not delete again.
            await LoadProductAsync(productId);
            _messageDialogManager.Show(message, "Successo", MessageDialogButton.OK, MessageDialogIcon.Information);
        }
        catch (Exception ex)
        {
            // Walks the inner exception chain, one line per message; an outer error wrapping one
            // inner error shows two lines.
            var messageBuilder = new StringBuilder();
            for (var e = ex; e != null; e = e.InnerException!)
                messageBuilder.AppendLine(e.Message);
            _messageDialogManager.Show("Erro: " + messageBuilder, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
        }
    }

    [RelayCommand]
    private void New() => PrepareNewProduct();

    /// <summary>
    /// Only a stored product can be copied or deleted.
    /// </summary>
    protected bool CanDuplicate() => ProductModel.Id != null;

    [RelayCommand(CanExecute = nameof(CanDuplicate))]
    private void Duplicate()
    {
        // The copy has no Id and no children of its own, so saving it creates a new product.
        var copy = ProductModel.GetProduct().GetClone();
        copy.Id = null;
        // The suffix keeps ValidateDatabase from rejecting the copy for the original's reference;
        // it is rejected if that suffixed reference already exists.
        copy.Reference += " (copia)";
        copy.ProductPackagings = [];
        copy.BOMs = [];
        copy.ProductHandlingUnitTypeMappings = [];
        // Going through SetProduct re-resolves the lookups and empties the collections and removal
        // lists for the copy.
        SetProduct(copy);
    }

    protected bool CanDelete() => ProductModel.Id != null;

    [RelayCommand(CanExecute = nameof(CanDelete))]
    private async Task Delete()
    {
        // Any answer other than OK, including closing the dialog, leaves the product untouched.
        var result = _messageDialogManager.Show("Tem a certeza que quer apagar este produto?", "Confirmação", MessageDialogButton.OKCancel, MessageDialogIcon.Question);
        if (result != MessageDialogResult.OK) return;
        try
        {
            await _productService.DeleteAsync(ProductModel.GetProduct());
            // After a delete the screen shows a blank product, so Id is null and Duplicate and
            // Delete disable themselves.
            PrepareNewProduct();
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show("Erro ao apagar produto: " + ex.Message, "Apagar Produto", MessageDialogButton.OK, MessageDialogIcon.Error);
        }
    }

    /// <summary>
    /// GoTo ignores a null result, so an empty product table leaves the screen as it is.
    /// </summary>
    [RelayCommand]
    private async Task First() => await GoTo(await _productService.GetFirstAsync());

    [RelayCommand]
    private async Task Last() => await GoTo(await _productService.GetLastAsync());

    [RelayCommand]
    private async Task Next()
    {
        // An unsaved product has no place in the order, so Next and Previous do nothing.
        if (ProductModel.Id == null) return;
        await GoTo(await _productService.GetNextAsync(ProductModel.Id.Value));
    }

    [RelayCommand]
    private async Task Previous()
    {
        if (ProductModel.Id == null) return;
        await GoTo(await _productService.GetPreviousAsync(ProductModel.Id.Value));
    }

    private async Task GoTo(Product? product)
    {
        // Null means there is no further product in that direction; the same Id is skipped to
        // avoid reloading and discarding unsaved edits.
        if (product == null || product.Id == ProductModel.Id) return;
        // Reloads through LoadProductAsync so the includes and lookups are applied, and unsaved
        // edits on the current product are dropped.
        await LoadProductAsync(product.Id!.Value);
    }

    #region Packagings
    [RelayCommand]
    private void AddProductPackaging()
    {
        var dialog = new Views.ProductPackagingDetailDialog();
        // The new packaging is added only when the dialog closes with OK and a result.
        if (dialog.ShowDialog() == true && dialog.Result != null)
            ProductPackagings.Add(dialog.Result);
    }

    private bool HasSelectedProductPackaging() => SelectedProductPackaging != null;

    [RelayCommand(CanExecute = nameof(HasSelectedProductPackaging))]
    private void EditProductPackaging()
    {
        if (SelectedProductPackaging == null) return;
        // A copy is edited, so cancelling the dialog leaves the packaging as it was.
        var dialog = new Views.ProductPackagingDetailDialog(SelectedProductPackaging.GetClone());
        if (dialog.ShowDialog() != true || dialog.Result == null) return;
        // An index of -1 means the selected item has left the collection, and the edited result is
        // then dropped.
        var index = ProductPackagings.IndexOf(SelectedProductPackaging);
        if (index >= 0) ProductPackagings[index] = dialog.Result;
    }

    [RelayCommand(CanExecute = nameof(HasSelectedProductPackaging))]
    private void RemoveProductPackaging()
    {
        // No removal list is needed here, because Save assigns the current collection as the
        // product's packagings.
        if (SelectedProductPackaging != null) ProductPackagings.Remove(SelectedProductPackaging);
    }
    #endregion

    #region Handling unit type mappings
    [RelayCommand]
    private void AddProductHandlingUnitTypeMapping()
    {
        var dialog = new Views.ProductHandlingUnitTypeMappingDetailDialog();
        if (dialog.ShowDialog() == true && dialog.Result != null)
            ProductHandlingUnitTypeMappings.Add(dialog.Result);
    }

    private bool HasSelectedProductHandlingUnitTypeMapping() => SelectedProductHandlingUnitTypeMapping != null;

    [RelayCommand(CanExecute = nameof(HasSelectedProductHandlingUnitTypeMapping))]
    private void EditProductHandlingUnitTypeMapping()
    {
        if (SelectedProductHandlingUnitTypeMapping == null) return;
        // Like the packagings, the clone keeps the stored mapping unchanged if the dialog is
        // cancelled.
        var dialog = new Views.ProductHandlingUnitTypeMappingDetailDialog(SelectedProductHandlingUnitTypeMapping.GetClone());
        if (dialog.ShowDialog() != true || dialog.Result == null) return;
        var index = ProductHandlingUnitTypeMappings.IndexOf(SelectedProductHandlingUnitTypeMapping);
        if (index >= 0) ProductHandlingUnitTypeMappings[index] = dialog.Result;
    }

    [RelayCommand(CanExecute = nameof(HasSelectedProductHandlingUnitTypeMapping))]
    private void RemoveProductHandlingUnitTypeMapping()
    {
        if (SelectedProductHandlingUnitTypeMapping == null) return;
        // Only stored mappings (with an Id) are queued for deletion; unsaved ones simply
        // disappear.
        if (SelectedProductHandlingUnitTypeMapping.Id != null) _removedMappings.Add(SelectedProductHandlingUnitTypeMapping);
        ProductHandlingUnitTypeMappings.Remove(SelectedProductHandlingUnitTypeMapping);
    }
    #endregion

    #region BOMs
    [RelayCommand]
    private void AddBOM()
    {
        var dialog = new Views.BOMDetailDialog();
        if (dialog.ShowDialog() == true && dialog.Result != null)
            BOMs.Add(dialog.Result);
    }

    private bool HasSelectedBOM() => SelectedBOM != null;

    [RelayCommand(CanExecute = nameof(HasSelectedBOM))]
    private void EditBOM()
    {
        if (SelectedBOM == null) return;
        // Edited on a clone, and the result replaces the selected BOM at the same position.
        var dialog = new Views.BOMDetailDialog(SelectedBOM.GetClone());
        if (dialog.ShowDialog() != true || dialog.Result == null) return;
        var index = BOMs.IndexOf(SelectedBOM);
        if (index >= 0) BOMs[index] = dialog.Result;
    }

    [RelayCommand(CanExecute = nameof(HasSelectedBOM))]
    private void RemoveBOM()
    {
        if (SelectedBOM == null) return;
        // Only stored BOMs are queued for deletion on save; a BOM added and removed before saving
        // is simply dropped.
        if (SelectedBOM.Id != null) _removedBOMs.Add(SelectedBOM);
        BOMs.Remove(SelectedBOM);
    }
    #endregion
}
