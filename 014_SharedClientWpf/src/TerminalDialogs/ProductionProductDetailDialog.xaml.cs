/*
 * Creates or edits a production run product for an egg grader and its production system. The
 * constructor builds one selectable lane for each grader lane and then loads product types and
 * production states. After that it either prepares a new draft model or wraps an existing run
 * product. Choosing a product goes through a search dialog limited to packaged-egg products of
 * this production system that have a BOM, and the product's first BOM and packaging are copied
 * onto the model. Save and SaveAndStart are enabled only while the model is in the "draft" state.
 * Both commands write the selected lanes into the model, validate it, set Result and close with
 * DialogResult true.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Common.Models;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using Shared.Wpf.Components;

namespace Shared.Client.Wpf.TerminalDialogs;

/// <inheritdoc />
[ObservableObject]
public partial class ProductionProductDetailDialog : TerminalDialog
{
    #region defintions

    /// <summary>
    /// IMessageDialogManager
    /// </summary>
    private readonly IMessageDialogManager _messageDialogManager;

    /// <summary>
    /// IProductTypeService
    /// </summary>
    private readonly IProductTypeService _productTypeService;

    /// <summary>
    /// IProductionStateService
    /// </summary>
    private readonly IProductionStateService _productionStateService;

    /// <summary>
    /// Collection of production states
    /// </summary>
    private List<ProductionState> _productionStates;

    /// <summary>
    /// EggGrader
    /// </summary>
    private readonly EggGrader _eggGrader;

    /// <summary>
    /// EggProductionSystem
    /// </summary>
    private readonly EggProductionSystem _eggProductionSystem;

    /// <summary>
    /// Lanes which are active
    /// </summary>
    private readonly List<string> _activeLanes;

    /// <summary>
    /// The selected product
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Gtin))]
    private ProductionRunProductModel productionRunProductModel = new();

    /// <summary>
    /// Indica se esta criado
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveCommand))]
    [NotifyCanExecuteChangedFor(nameof(SaveAndStartCommand))]
    private bool isNew;

    /// <summary>
    /// Product types which are packaged eggs
    /// </summary>
    private ProductType _packagedEggProductType;

    /// <summary>
    /// Product includes for reuse in dialogs
    /// </summary>
    private string[] _productIncludes = ["BOMs", "BOMs.Lines", "BOMs.Lines.Product", "BOMs.Lines.Product.ProductType", "EggGrade", "EggGrade", "ProductEggSizeMappings", "ProductEggSizeMappings.EggSize", "ProductPackagings.ProductPackagingLines", "ProductPackagings.ProductPackagingLines.Product", "ProductPackagings.ProductPackagingLines.Product.ProductType", "ProductType", "UOM"];

    /// <summary>
    /// List of production lanes
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<SelectableLane> lanes = [];

    /// <summary>
    /// GTIN
    /// </summary>
    public string Gtin
    {
        get
        {
            // Product is checked first, and either missing piece gives an empty string, so the
            // binding shows nothing instead of reading GTIN from a null packaging.
            if (ProductionRunProductModel.Product is null)
            {
                return string.Empty;
            }
            if (ProductionRunProductModel.ProductPackaging is null)
            {
                return string.Empty;
            }
            return ProductionRunProductModel.ProductPackaging.GTIN;
        }
    }

    /// <summary>
    /// Production production
    /// </summary>
    public ProductionRunProduct Result { get; set; }

    #endregion

    #region constructor

    /// <summary>
    /// Dialog class to present lane details
    /// </summary>
    public ProductionProductDetailDialog(EggGrader eggGrader, EggProductionSystem eggProductionSystem, List<string> activeLanes, ProductionRunProduct productionRunProduct = null)
    {
        // These fields are set before the design-mode return, so they hold the arguments in the
        // designer as well.
        _eggGrader = eggGrader;
        _eggProductionSystem = eggProductionSystem;
        _activeLanes = activeLanes;

        InitializeComponent();

        // In the designer the method stops here, with no DataContext, no services and no data
        // load.
        if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
        {
            return;
        }

        // Bindings in the XAML resolve against this dialog's own observable properties and
        // generated commands.
        DataContext = this;

        _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();

        _productTypeService = ServiceLocator.GetRequiredService<IProductTypeService>();
        _productionStateService = ServiceLocator.GetRequiredService<IProductionStateService>();        

        // This call is not awaited. The lanes are built before the first await, but the model is
        // replaced only after the services answer. Until then the default empty model leaves IsNew
        // false, so both save commands stay disabled.
        InitializeAsync(productionRunProduct);
    }

    #endregion

    #region methods
    /// <summary>
    /// Initialize data
    /// </summary>
    private async Task InitializeAsync(ProductionRunProduct productionRunProduct)
    {
        // Subscribing before lanes are added lets the handler hook PropertyChanged on every lane
        // the loop adds.
        Lanes.CollectionChanged += Lanes_CollectionChanged;

        // Lanes are numbered 1 to NumLanes as strings and matched against active lanes by exact
        // text. For example, NumLanes 4 with active lanes ["2","4"] marks lanes "2" and "4"
        // active.
        for (int i = 1; i <= _eggGrader.NumLanes; i++)
        {
            var laneNum = i.ToString();
            var isActive = _activeLanes.Contains(laneNum);

            Lanes.Add(new SelectableLane
            {
                LaneNum = laneNum,
                IsSelected = false,
                IsActive = isActive
            });
        }

        // Data must be loaded first, because PrepareNewProductionRunProduct looks up the "draft"
        // state in _productionStates.
        await LoadDataAsync();

        if (productionRunProduct is null)
        {
            PrepareNewProductionRunProduct();
        }
        else
        {
            LoadProductionRunProduct(productionRunProduct);
        }
    }

    /// <summary>
    /// Adding or removing lanes changes the result of CanSaveAndStart. Per-lane subscriptions
    /// follow the items in and out of the collection.
    /// </summary>
    private void Lanes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        SaveCommand.NotifyCanExecuteChanged();
        SaveAndStartCommand.NotifyCanExecuteChanged();

        if (e.NewItems != null)
        {
            foreach (var item in e.NewItems)
            {
                ((SelectableLane)item).PropertyChanged += SelectableLane_PropertyChanged;
            }
        }

        if (e.OldItems != null)
        {
            foreach (var item in e.OldItems)
            {
                ((SelectableLane)item).PropertyChanged -= SelectableLane_PropertyChanged;
            }
        }
    }    

    /// <summary>
    /// Select lane changed
    /// </summary>
    private void SelectableLane_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Any lane property change, IsActive included, makes both commands re-query their
        // CanExecute.
        SaveCommand.NotifyCanExecuteChanged();
        SaveAndStartCommand.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// Prepare a new ProductionRunProduct
    /// </summary>
    private void PrepareNewProductionRunProduct()
    {
        // The new model gets a best-before date 28 days after today and the "draft" state. First
        // throws if no state has that code. Assigning the property runs
        // OnProductionRunProductModelChanged, which sets IsNew to true.
        ProductionRunProductModel = new ProductionRunProductModel
        {
            BestBeforeDate = DateTime.Today.AddDays(28),
            ProductionState = _productionStates.First(ps => ps.Code == "draft")
        };

        // Without this subscription, picking a product would not fill the BOM, the packaging or
        // the GTIN.
        ProductionRunProductModel.PropertyChanged += ProductionRunProductModel_PropertyChanged;
    }

    /// <summary>
    /// Loads a ProductionRunProduct
    /// </summary>
    private void LoadProductionRunProduct(ProductionRunProduct productionRunProduct)
    {
        ProductionRunProductModel = new ProductionRunProductModel(productionRunProduct);
        ProductionRunProductModel.PropertyChanged += ProductionRunProductModel_PropertyChanged;

        foreach (var lane in Lanes)
        {
            // Selection is restored from the model's lane list by lane number text. Stored lanes
            // outside 1 to NumLanes match no row and are ignored.
            lane.IsSelected = ProductionRunProductModel.Lanes.Contains(lane.LaneNum);
        }
    }

    /// <summary>
    /// Updates the draft state when the product model changes
    /// </summary>
    partial void OnProductionRunProductModelChanged(ProductionRunProductModel oldValue, ProductionRunProductModel newValue)
    {
        // A model whose ProductionState is null, or whose state has any code other than "draft",
        // gives IsNew false and disables both save commands.
        IsNew = ProductionRunProductModel.ProductionState?.Code == "draft";
    }

    private void ProductionRunProductModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "Product")
        {
            // The first BOM and the first packaging of the product are taken. Both become null
            // when the product is cleared or has no such entries, and Validate then rejects the
            // save.
            ProductionRunProductModel.BOM = ProductionRunProductModel.Product?.BOMs?.FirstOrDefault();
            ProductionRunProductModel.ProductPackaging = ProductionRunProductModel.Product?.ProductPackagings?.FirstOrDefault();

            // Gtin is computed rather than stored, so its change has to be raised by hand.
            OnPropertyChanged(nameof(Gtin));
        }

        if (e.PropertyName == "ProductPackaging")
        {
            OnPropertyChanged(nameof(Gtin));
        }

        if (e.PropertyName == "ProductionState")
        {
            // A state change updates IsNew, and through NotifyCanExecuteChangedFor this refreshes
            // both save commands.
            IsNew = ProductionRunProductModel.ProductionState?.Code == "draft";
        }
    }

    /// <summary>
    /// Load data
    /// </summary>
    private async Task LoadDataAsync()
    {
        var productTypes = await _productTypeService.GetAllAsync();
        // First throws if no product type has the code "packagedegg", which faults the pending
        // initialization task.
        _packagedEggProductType = productTypes.First(pt => pt.Code == "packagedegg");

        _productionStates = await _productionStateService.GetAllAsync();
    }

    #endregion

    #region commands

    /// <summary>
    /// Close dialog
    /// </summary>
    [RelayCommand]
    private void Cancel()
    {
        // Setting DialogResult closes the modal dialog, and the caller's ShowDialog returns false.
        DialogResult = false;
    }

    /// <summary>
    /// Clears the selected product
    /// </summary>
    [RelayCommand]
    protected void ProductClear()
    {
        ProductionRunProductModel.Product = null;
    }

    /// <summary>
    /// Selecionar produto
    /// </summary>
    [RelayCommand]
    protected void ProductSearch()
    {
        // The type is null until loading finishes, so a search started earlier does nothing.
        if (_packagedEggProductType is null)
        {
            return;
        }

        // The search is limited to packaged-egg products of this grader's production system that
        // have a BOM.
        var productFilter = new ProductFilter
        {
            ProductTypeIds = [_packagedEggProductType.Id.Value],
            EggProductionSystemId = _eggProductionSystem.Id,
            HasBOM = true
        };

        ProductSearchDialog dialog = new(productFilter, _productIncludes);

        var dlgResult = dialog.ShowDialog();

        // ShowDialog returns a nullable bool. Only true with a non-null result replaces the
        // product, so cancelling keeps the current one.
        if (dlgResult is true)
        {
            if (dialog.Result is not null)
            {
                ProductionRunProductModel.Product = dialog.Result;
            }
        }
    }

    /// <summary>
    /// Validates the production run product
    /// </summary>
    private bool Validate(bool isStart)
    {
        // Checks run in order. The first failure shows one message and stops, so at most one error
        // is shown per attempt.
        if (ProductionRunProductModel.Product is null)
        {
            _messageDialogManager.Show("Produto vazio ou inválido", "Erro validação", MessageDialogButton.OK, MessageDialogIcon.Error);
            return false;
        }

        if (ProductionRunProductModel.BOM is null)
        {
            _messageDialogManager.Show("Ficha Técnica vazia ou inválida", "Erro validação", MessageDialogButton.OK, MessageDialogIcon.Error);
            return false;
        }

        if (ProductionRunProductModel.ProductPackaging is null)
        {
            _messageDialogManager.Show("Embalagem vazia ou inválida", "Erro validação", MessageDialogButton.OK, MessageDialogIcon.Error);
            return false;
        }

        // Ao iniciar validar se pelo menos uma linha está seleccionada
        if (isStart)
        {
            // Lane selection is required only when starting. A plain save accepts zero lanes.
            var hasSelectedLanes = Lanes.Any(l => l.IsSelected);
            if (!hasSelectedLanes)
            {
                _messageDialogManager.Show("Nenhuma linha selecionada", "Erro validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Commit changes
    /// </summary>
    private void _Save(bool isStart = false)
    {
        // Selected lanes are copied into the model before validation, so a failed validation still
        // leaves the model's Lanes matching the checkboxes.
        var selectedLanes = Lanes
            .Where(l => l.IsSelected)
            .Select(l => l.LaneNum)
            .ToList();

        ProductionRunProductModel.Lanes.Clear();

        foreach (var lane in selectedLanes)
        {
            ProductionRunProductModel.Lanes.Add(lane);
        }

        // The entity is built before validation and before any state change. The "inProgress"
        // state below is therefore applied to this returned object, not to the model.
        var productionRunProduct = ProductionRunProductModel.GetProductionRunProduct();            

        // Validate production run product
        if (!Validate(isStart))
        {
            return;
        }

        if (isStart)
        {
            // First throws if no state has the code "inProgress".
            productionRunProduct.ProductionState = _productionStates.First(ps => ps.Code == "inProgress");
        }

        Result = productionRunProduct;

        // Result is set before closing so the caller can read it once ShowDialog returns true.
        DialogResult = true;
    }

    /// <summary>
    /// Guarda mas não inicia
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanSave))]
    private void Save()
    {
        _Save();
    }

    /// <summary>
    /// Save needs only the draft state, which is tracked through IsNew.
    /// </summary>
    private bool CanSave()
    {
        // Guarda mas não inicia - pode ser qq estado draft
        if(IsNew == false)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Guardar e iniciar
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanSaveAndStart))]
    private void SaveAndStart()
    {
        _Save(true);
    }

    private bool CanSaveAndStart()
    {
        // Só pode iniciar em estado draft
        if (IsNew == false)
        {
            return false;
        }

        // Tem que ter uma linha seleccionada para poder avançar
        var hasSelectedLanes = Lanes.Any(l => l.IsSelected);
        // This repeats Validate's lane rule so the button is disabled without a selected lane.
        // Validate still checks the rule when the command runs.
        if(hasSelectedLanes == false)
        {
            return false;
        }

        return true;
    }
    #endregion

    #region Classes
    /// <summary>
    /// Class used to contain lanes in the dailog the get the desired info
    /// </summary>
    public class SelectableLane : ObservableObject
    {
        /// <summary>
        /// The lane number
        /// </summary>
        public required string LaneNum { get; set; }

        /// <summary>
        /// Indicates if the lane is selected or not
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// Indicates if the lane is selected or not
        /// </summary>
        public required bool IsSelected
        {
            get => this.isSelected;
            // SetProperty raises PropertyChanged only when the value actually changes, and that
            // event drives the dialog's command refresh.
            set => SetProperty(ref this.isSelected, value);
        }

        /// <summary>
        /// Indicates if the lane is active
        /// </summary>
        private bool isActive;

        /// <summary>
        /// IsActive is set from the active-lane list at construction, and neither CanExecute check
        /// nor Validate reads it.
        /// </summary>
        public required bool IsActive
        {
            get => this.isActive;
            set => SetProperty(ref this.isActive, value);
        }
    }
    #endregion
}
