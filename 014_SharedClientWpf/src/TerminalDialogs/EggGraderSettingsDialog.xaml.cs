/*
 * Loads one egg grader record into an editable model and lets the user change it and save it. The
 * constructor resolves services from the service locator and starts loading without awaiting it.
 * Loading fills the grader type and root location lists, finds the hen house location type, then
 * reads the grader with its related data and builds one production-system row per production
 * system and one product row per packaged-egg product. Commands pick or clear grader products, add
 * or remove laying houses, browse for import and export folders, and save. After a save the record
 * is loaded again, so the view shows what was stored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;
using Telvorix.Models;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Client.Wpf.BackofficeWindows;
using Shared.Client.Wpf.Models;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using Shared.Wpf.Components;

namespace Shared.Client.Wpf.TerminalDialogs;

/// <summary>
///     Interaction logic for EggGraderSettingsDialog.xaml
/// </summary>
[ObservableObject]
public partial class EggGraderSettingsDialog : TerminalDialog
{
    /// <summary>
    /// Each service is resolved once in the constructor and kept for the life of the dialog.
    /// </summary>
    private readonly IEggGraderService _eggGraderService;
    private readonly IEggGraderTypeService _eggGraderTypeService;
    private readonly IEggGraderProductionSystemMappingService _eggGraderProductionSystemMappingService;
    private readonly IEggProductionSystemService _eggProductionSystemService;

    private readonly ILocationService _locationService;
    private readonly ILocationTypeService _locationTypeService;
    private readonly IMessageDialogManager _messageDialogManager;

    private readonly IProductService _productService;
    private readonly IProductTypeService _productTypeService;
    private readonly IUIThreadHelper _uiThreadHelper;

    /// <summary>
    /// Set by RefreshDataAsync to the location type whose code is "egg_production_site". It stays
    /// null until loading reaches that point, and AddHenHouses does nothing while it is null.
    /// </summary>
    private LocationType? _henHouselocationType;

    #region Constructor

    public EggGraderSettingsDialog(Guid eggGraderId)
    {
        InitializeComponent();
        // The dialog is its own binding source, so the XAML binds straight to the generated
        // observable properties and commands.
        DataContext = this;

        _eggGraderService = ServiceLocator.GetRequiredService<IEggGraderService>();
        _eggGraderTypeService = ServiceLocator.GetRequiredService<IEggGraderTypeService>();
        _eggGraderProductionSystemMappingService =
            ServiceLocator.GetRequiredService<IEggGraderProductionSystemMappingService>();

        _locationService = ServiceLocator.GetRequiredService<ILocationService>();
        _locationTypeService = ServiceLocator.GetRequiredService<ILocationTypeService>();
        _eggProductionSystemService = ServiceLocator.GetRequiredService<IEggProductionSystemService>();

        _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
        _productService = ServiceLocator.GetRequiredService<IProductService>();
        _productTypeService = ServiceLocator.GetRequiredService<IProductTypeService>();
        _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();

        // The returned task is not awaited, so the dialog can appear while data is still loading.
        // InitializeAsync catches its own exceptions because nothing else observes this task.
        InitializeAsync(eggGraderId);
    }

    #endregion

    #region Initialize

    /// <summary>
    /// The lists must be filled before LoadEggGraderAsync runs, because it matches the grader's
    /// type and location against EggGraderTypes and Locations.
    /// </summary>
    private async Task InitializeAsync(Guid eggGraderId)
    {
        try
        {
            await RefreshDataAsync();

            var eggGrader = await _eggGraderService.FindByIdAsync(eggGraderId);
            // This lookup without includes only confirms that the grader exists.
            // LoadEggGraderAsync then reads it again with its related data.
            if (eggGrader == null)
            {
                throw new Exception("Classificadora não encontrada");
            }

            await LoadEggGraderAsync(eggGraderId);
        }
        catch (Exception e)
        {
            _messageDialogManager.Show($"Erro: {e.Message}",
                                       "Erro",
                                       MessageDialogButton.OK,
                                       MessageDialogIcon.Error);
            // Close is called only once the window has loaded; a failure before that shows the
            // message and leaves the window alone.
            if (IsLoaded)
            {
                Close();
            }
        }
    }

    #endregion

    #region Observable Properties

    private List<ProductTemplate> _productTemplates = [];

    [ObservableProperty] private ObservableCollection<EggGraderType> _eggGraderTypes = [];
    [ObservableProperty] private ObservableCollection<Location> _locations = [];

    /// <summary>
    /// LoadEggGraderAsync replaces this whole instance. The generated setter raises a change
    /// notification, so bindings move to the new model.
    /// </summary>
    [ObservableProperty] private EggGraderModel _eggGraderModel = new();

    [ObservableProperty]
    private ObservableCollection<EggGraderProductionSystemMappingModel> _eggGraderProductionSystemMappings = [];

    [ObservableProperty] private ObservableCollection<EggGraderProductMappingModel> _eggGraderProductMappings = [];

    /// <summary>
    /// NotifyCanExecuteChangedFor makes RemoveHenHouseCommand re-check CanRemoveHenHouse on each
    /// selection change, so removing is enabled only while a laying house is selected.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(RemoveHenHouseCommand))]
    private EggGraderLayingHouse? _selectedLayingHouse = null!;

    /// <summary>
    /// The row to edit arrives as the command parameter. The row's product changes only when the
    /// search dialog returns true and has a result; cancelling or closing keeps the current
    /// product.
    /// </summary>
    [RelayCommand]
    private void EggGraderProductSearch(EggGraderProductMappingModel? eggGraderProductMappingModel)
    {
        if (eggGraderProductMappingModel is null)
        {
            return;
        }

        EggGraderProductSearchDialog window = new(null);
        var result = window.ShowDialog();

        if (result is null or false)
        {
            return;
        }

        if (window.Result is null)
        {
            return;
        }

        eggGraderProductMappingModel.EggGraderProduct = window.Result;
    }

    /// <summary>
    /// A row whose grader product is cleared is dropped by Save, because Save sends only rows with
    /// a grader product.
    /// </summary>
    [RelayCommand]
    private void EggGraderProductClear(EggGraderProductMappingModel? eggGraderProductMappingModel)
    {
        if (eggGraderProductMappingModel is null)
        {
            return;
        }

        eggGraderProductMappingModel.EggGraderProduct = null;
    }


    /// <summary>
    /// The picker lists only locations of the hen house type and leaves out those already linked,
    /// for example houses A and B when both are in LayingHouses.
    /// </summary>
    [RelayCommand]
    private void AddHenHouses()
    {
        if (_henHouselocationType is null)
        {
            return;
        }

        // This assumes each existing laying house has a LocationId; rows added by this command
        // always set one.
        var excludedIds = EggGraderModel.LayingHouses.Select(lh => lh.LocationId!.Value).ToList();

        LocationMultiSelectWindow window = new(new LocationFilter
        {
            TypeId = _henHouselocationType.Id,
            ExcludedIds = excludedIds
        });
        var result = window.ShowDialog();

        if (result == null || !result.Value)
        {
            return;
        }

        if (window.Result == null || window.Result.Count == 0)
        {
            return;
        }

        // Each returned location is checked again, so a location already in LayingHouses is
        // skipped rather than added twice.
        foreach (var location in window.Result)
        {
            var exists = EggGraderModel.LayingHouses.Any(lh => lh.LocationId == location.Id);
            if (!exists)
            {
                var layingHouse = new EggGraderLayingHouse
                                  {
                                      LocationId = location.Id,
                                      Location = location
                                  };
                EggGraderModel.LayingHouses.Add(layingHouse);
            }
        }
    }

    [RelayCommand(CanExecute = nameof(CanRemoveHenHouse))]
    private void RemoveHenHouse()
    {
        // The command can still run without its CanExecute check, for example when invoked from
        // code, so a null selection is guarded here as well.
        if (SelectedLayingHouse == null)
        {
            return;
        }

        EggGraderModel.LayingHouses.Remove(SelectedLayingHouse);
    }

    private bool CanRemoveHenHouse()
    {
        return SelectedLayingHouse != null;
    }

    #endregion

    #region Validations

    /// <summary>
    /// The checks run in order and only the first failure is shown. A machine number of 0 or less
    /// is rejected, and so is a name that is empty or only whitespace.
    /// </summary>
    private bool Validate()
    {
        if (EggGraderModel.MachineNumber <= 0)
        {
            _messageDialogManager.Show("Nº Máquina inválido ou vazio", "Erro Validação",
                                       MessageDialogButton.OK, MessageDialogIcon.Error);
            return false;
        }

        if (string.IsNullOrWhiteSpace(EggGraderModel.Name))
        {
            _messageDialogManager.Show("Nome inválido ou vazio", "Erro Validação",
                                       MessageDialogButton.OK, MessageDialogIcon.Error);
            return false;
        }

        return true;
    }

    /// <summary>
    /// A grader found by code counts as a conflict only when its Id differs from the edited one.
    /// Finding the record itself is allowed. For an unsaved model with a null Id, any match fails.
    /// </summary>
    protected async Task<bool> ValidateDatabase()
    {
        var othEggGraderProduct = await _eggGraderService.FindByCodeAsync(EggGraderModel.Code);
        if (othEggGraderProduct != null &&
            othEggGraderProduct.Id != EggGraderModel.Id)
        {
            _messageDialogManager.Show("Código já existe", "Erro Validação",
                                       MessageDialogButton.OK, MessageDialogIcon.Error);
            return false;
        }

        return true;
    }

    #endregion

    #region Refresh Lists

    /// <summary>
    /// First throws if no location type has code "egg_production_site". During initialization that
    /// exception is caught and shown. The type and location lists then load in parallel.
    /// </summary>
    public async Task RefreshDataAsync()
    {
        var eggGraderLocationTypes = await _locationTypeService.GetAllAsync();
        _henHouselocationType = eggGraderLocationTypes.First(lt => lt.Code == "egg_production_site");

        await Task.WhenAll(RefreshEggGraderTypesAsync(), RefreshLocationsAsync());
    }

    /// <summary>
    /// The bound collection is cleared and refilled on the UI thread rather than replaced, so the
    /// view keeps the same instance.
    /// </summary>
    protected async Task RefreshEggGraderTypesAsync()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
                                                 {
                                                     var eggGraderTypes = await _eggGraderTypeService.GetAllAsync();

                                                     EggGraderTypes.Clear();
                                                     foreach (var eggGraderType in eggGraderTypes)
                                                     {
                                                         EggGraderTypes.Add(eggGraderType);
                                                     }
                                                 });
    }

    protected async Task RefreshLocationsAsync()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
                                                 {
                                                     // Only locations flagged as root are offered as the
                                                     // grader's location.
                                                     LocationFilter filter = new()
                                                                             {
                                                                                 IsRoot = true
                                                                             };
                                                     var locations = await _locationService.GetAllAsync(filter);

                                                     Locations.Clear();
                                                     foreach (var location in locations)
                                                     {
                                                         Locations.Add(location);
                                                     }
                                                 });
    }

    protected async Task LoadEggGraderAsync(Guid eggGraderId)
    {
        // Navigation paths loaded together with the grader. The mapping and laying-house rows
        // below read from them.
        var includes = new[]
                       {
                           "EggGraderType",
                           
                           "EggGraderProducts",
                           "EggGraderProductMappings",
                           "EggGraderProductMappings.Product",
                           "EggGraderProductMappings.EggGraderProduct",

                           "Location",
                           "LayingHouses",
                           "LayingHouses.Location"
                       };

        var eggGrader =
            await _eggGraderService.FindByIdAsync(eggGraderId, includes);
        if (eggGrader == null)
        {
            throw new Exception("Classificadora não encontrada");
        }

        EggGraderModel = new EggGraderModel(eggGrader);

        // Points the model at the matching object in the bound EggGraderTypes list. If that id is
        // not in the list, the property becomes null.
        if (EggGraderModel.EggGraderTypeId.HasValue)
        {
            EggGraderModel.EggGraderType = EggGraderTypes.FirstOrDefault(a =>
                                                                             a.Id == EggGraderModel.EggGraderTypeId);
        }

        if (EggGraderModel.LocationId.HasValue)
        {
            // Same matching against the root Locations list. A grader whose location is not a root
            // location ends up with a null Location here.
            EggGraderModel.Location = Locations.FirstOrDefault(a =>
                                                                  a.Id == EggGraderModel.LocationId);
        }

        // Both mapping lists are rebuilt only after EggGraderModel is set, because both read from
        // it.
        await RefreshEggGraderProductionSystemMappingsAsync();
        await RefreshEggGraderProductMappingsAsync();
    }

    /// <summary>
    /// Builds one row for every production system. Each row takes the grader string id from this
    /// grader's stored mapping for that system, or an empty string when there is none. Example:
    /// systems A and B with a stored mapping A→"X" give rows A:"X" and B:"". An unsaved grader
    /// gives empty strings for all.
    /// </summary>
    protected async Task RefreshEggGraderProductionSystemMappingsAsync()
    {
        async Task Impl()
        {
            EggGraderProductionSystemMappings.Clear();

            var eggProductionSystems = await _eggProductionSystemService.GetAllAsync();

            List<EggGraderProductionSystemMapping> currentEggGraderProductionSystemMappings = [];
            if (EggGraderModel.Id.HasValue)
            {
                var existing =
                    await _eggGraderProductionSystemMappingService.GetByEggGraderIdAsync(EggGraderModel.Id.Value);
                currentEggGraderProductionSystemMappings = existing;
            }

            foreach (var eggProductionSystemModel in eggProductionSystems.Select(eps => new
                                                                                        EggGraderProductionSystemMappingModel
                                                                                    {
                                                                                        EggProductionSystemId =
                                                                                            eps.Id!.Value,
                                                                                        EggProductionSystemName =
                                                                                            eps.Name,
                                                                                        EggGraderStringId =
                                                                                            currentEggGraderProductionSystemMappings
                                                                                               .FirstOrDefault(egpsm =>
                                                                                                                  egpsm.EggProductionSystemId ==
                                                                                                                  eps.Id)
                                                                                               ?.EggGraderStringId ??
                                                                                            string.Empty
                                                                                    }).ToList())
            {
                EggGraderProductionSystemMappings.Add(eggProductionSystemModel);
            }
        }

        await _uiThreadHelper.RunOnUIThreadAsync(Impl);
    }

    /// <summary>
    /// Builds one row for every product of type "packagedegg", and First throws if that type is
    /// missing. When the loaded model already has a mapping for that product, its object is reused;
    /// otherwise a new row with no grader product is created. Example: products P1 and P2 with a
    /// stored mapping for P1 give the stored P1 row and a blank P2 row.
    /// </summary>
    protected async Task RefreshEggGraderProductMappingsAsync()
    {
        async Task Impl()
        {
            EggGraderProductMappings.Clear();

            var productType = (await _productTypeService.GetAllAsync()).First(pt => pt.Code == "packagedegg");
            ProductFilter filter = new()
                                   {
                                       ProductTypeIds =
                                       [
                                           productType.Id!.Value
                                       ]
                                   };


            var products = await _productService.GetAllAsync(filter);

            var egpms = products.Select(p =>
                                            EggGraderModel.EggGraderProductMappings?.FirstOrDefault(egpm =>
                                                                                                       egpm.ProductId ==
                                                                                                       p.Id) ??
                                            new EggGraderProductMappingModel
                                            {
                                                Product = p,
                                                EggGraderProduct = null
                                            }).ToList();

            foreach (var egpm in egpms)
            {
                EggGraderProductMappings.Add(egpm);
            }
        }

        await _uiThreadHelper.RunOnUIThreadAsync(Impl);
    }

    #endregion

    #region Save

    [RelayCommand]
    private async Task Save()
    {
        // Local validation runs outside the try; a failure here shows its own message and stops
        // the save.
        if (!Validate())
        {
            return;
        }

        try
        {
            if (!await ValidateDatabase())
            {
                return;
            }

            var eggGrader = EggGraderModel.GetEggGrader();
            // Only product rows with a chosen grader product become entity mappings. Rows that
            // were never set or were cleared are left out.
            eggGrader.EggGraderProductMappings = EggGraderProductMappings
                                                 .Where(egpm => egpm.EggGraderProduct != null)
                                                 .Select(egpm => egpm.GetEggGraderProductMapping())
                                                 .ToList();

            // Whether the record is new is decided before saving, because SaveAsync returns the
            // entity with its Id filled in.
            var isNew = eggGrader.Id == null;
            var message = isNew ? "Registo Criado!" : "Registo Atualizado!";

            eggGrader = await _eggGraderService.SaveAsync(eggGrader);
            // The Id of the returned entity is expected to be set. Reloading with includes
            // rebuilds the model and both mapping lists from stored data.
            await LoadEggGraderAsync(eggGrader.Id!.Value);

            _messageDialogManager.Show(message,
                                       "Successo",
                                       MessageDialogButton.OK,
                                       MessageDialogIcon.Information);
        }
        catch (Exception e)
        {
            // Walks the exception chain from the outermost exception inward, one message per line.
            // For example, a wrapper exception with one inner exception gives two lines.
            StringBuilder sb = new();
            while (e != null)
            {
                sb.AppendLine($"{e.Message}");
                e = e.InnerException!;
            }

            _messageDialogManager.Show($"Erro: {sb}",
                                       "Erro",
                                       MessageDialogButton.OK,
                                       MessageDialogIcon.Error);
        }
    }

    #endregion

    #region Exit from dialog

    [RelayCommand]
    private void Cancel()
    {
        // Setting DialogResult closes a dialog shown modally and reports false to the caller.
        DialogResult = false;
    }

    #endregion

    #region Paths Browsers

    [RelayCommand]
    private void BrowseExport()
    {
        var newpath = Browse(EggGraderModel.ExportPath);

        if (newpath == null)
        {
            return;
        }

        EggGraderModel.ExportPath = newpath;
    }

    [RelayCommand]
    private void BrowseImport()
    {
        var newpath = Browse(EggGraderModel.ImportPath);

        if (newpath == null)
        {
            return;
        }

        EggGraderModel.ImportPath = newpath;
    }

    /// <summary>
    /// Starts in the current path when it is non-blank and exists; otherwise it falls back to the
    /// MyComputer special folder. It returns null when the user cancels, so the callers keep the
    /// previous path.
    /// </summary>
    private string? Browse(string? path)
    {
        var initialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyComputer);
        if (!string.IsNullOrWhiteSpace(path) && Directory.Exists(path))
        {
            initialDirectory = path;
        }

        OpenFolderDialog dialog = new()
                                  {
                                      Title = "Selecione a pasta",
                                      InitialDirectory = initialDirectory
                                  };

        // ShowDialog returns a nullable bool, and any value other than true is treated as a
        // cancel.
        return dialog.ShowDialog() != true
                   ? null
                   : dialog.FolderName;
    }

    #endregion
}
