/*
 * Drives a dialog that edits or creates one bill-of-materials line. It loads activity statuses,
 * product types and units of measure through services, and wraps the line in a BOMLineModel. The
 * unit choices stay tied to the chosen product: a Product change rebuilds UomOptions to the units
 * in the same category as the product's own unit, then preselects that unit. Save turns the model
 * back into a BOMLine, validates it and passes it to the RequestClose listener, while Cancel
 * signals closing without a line.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Backoffice.UI.Views;

namespace Backoffice.UI.ViewModels
{
    public partial class BOMLineDetailVM : ObservableObject
    {
        #region * Variaveis

        private readonly IActivityStatusService _activityStatusService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IProductTypeService _productTypeService;
        private readonly IUOMService _uomService;

        private List<ActivityStatus> _activityStatuses = [];
        private List<ProductType> _productTypes = [];
        private List<UOM> _allUoms = [];
        /// <summary>
        /// Product ids supplied by the caller, passed to the product search so those products are
        /// not offered again.
        /// </summary>
        private readonly List<Guid> _excludedProductIds;
        [ObservableProperty] private List<UOM> uomOptions = [];

        /// <summary>
        /// Computed from the model, so it is raised by hand whenever the product may have changed.
        /// </summary>
        public bool IsUOMEnabled => BomLineModel.Product != null;

        #endregion

        #region * Propriedades

         [ObservableProperty] private BOMLineModel bomLineModel = new();

        #endregion


        public BOMLineDetailVM(List<Guid> excludedProductIds, BOMLine? bomLine = null)
        {
            _activityStatusService = ServiceLocator.GetRequiredService<IActivityStatusService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _productTypeService = ServiceLocator.GetRequiredService<IProductTypeService>();
            _uomService = ServiceLocator.GetRequiredService<IUOMService>();
            
            _excludedProductIds = excludedProductIds;

            // Not awaited, so the constructor returns before the data arrive; the model and
            // options are set later and bindings pick them up through property change
            // notifications.
            InitializeAsync(bomLine);
        }

        #region * Metodos Iniciais

        private async Task InitializeAsync(BOMLine? bomLine)
        {
            await RefreshDataAsync();

            if (bomLine == null)
            {
                BomLineModel = new BOMLineModel();
            }
            else
            {
                // For an existing line, options come from its product, and then the stored UOMId
                // is looked up among them; if it is not there, UOM becomes null and Validate will
                // reject the line.
                BomLineModel = new BOMLineModel(bomLine);
                RefreshUOMOptions();
                BomLineModel.UOM = UomOptions.FirstOrDefault(u => u.Id == bomLine.UOMId);
            }
            // Subscribing only after the initial values are set keeps the handler from replacing
            // an existing line's stored unit with the product's default unit.
            BomLineModel.PropertyChanged += BomLineModel_PropertyChanged;
            base.OnPropertyChanged(nameof(IsUOMEnabled));
        }

        private void BomLineModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BOMLineModel.Product))
            {
                RefreshUOMOptions();
                // A new product always resets the unit to that product's own unit; after
                // ProductClear the options are empty and UOM becomes null.
                BomLineModel.UOM = UomOptions.FirstOrDefault(u => u.Id == BomLineModel.Product?.UOMId);
                base.OnPropertyChanged(nameof(IsUOMEnabled));
            }
        }

        private async Task RefreshDataAsync()
        {
            _activityStatuses = await _activityStatusService.GetAllAsync();
            _productTypes = await _productTypeService.GetAllAsync();
            await Task.WhenAll(RefreshAllUOMs());
        }

        private async Task RefreshAllUOMs()
        {
            _allUoms = await _uomService.GetAllAsync();
        }

        private void RefreshUOMOptions()
        {
            // No product, or a product without a unit, leaves nothing to choose from.
            if (BomLineModel.Product == null || BomLineModel.Product.UOMId == null)
            {
                UomOptions = [];
                return;
            }

            var defaultUOM = _allUoms.FirstOrDefault(u => u.Id == BomLineModel.Product.UOMId);
            if (defaultUOM == null)
            {
                UomOptions = [];
                return;
            }

            // For example, if the product's unit belongs to a category holding three units, all
            // three are offered, the product's own unit among them.
            UomOptions = _allUoms
                .Where(u => u.CategoryId == defaultUOM.CategoryId)
                .ToList();
        }

        #endregion


        private Product? ShowProductSearchWindow()
        {
            // The search is limited to active products of the two allowed type codes, minus the
            // caller's excluded ids.
            var activeStatus = _activityStatuses.First(s => s.Code == ActivityStatus.ActiveCode);

            var allowedProductTypeCodes = new[] { "consumable", "packingmaterial" };
            var productTypes = _productTypes.Where(pt => pt.Id != null && allowedProductTypeCodes.Contains(pt.Code))
                .ToList();

            var filter = new ProductFilter
            {
                ActivityStatusId = activeStatus.Id,
                ProductTypeIds = productTypes.Select(pt => pt.Id!.Value).ToList(),
                ExcludedProductIds = _excludedProductIds
            };

            var includes = new[] { "UOM" };

            var productSearch = new ProductSearchWindow(filter, includes);

            // Yields a product only when the dialog is confirmed and a result is set; otherwise
            // null, which ProductSearch ignores, so the current product stays.
            return productSearch.ShowDialog() == true && productSearch.Result != null
                ? productSearch.Result
                : null;
        }


        #region * Comandos

        [RelayCommand]
        private void ProductSearch()
        {
            var selection = ShowProductSearchWindow();
            if (selection == null)
                return;

            BomLineModel.Product = selection;
        }

        [RelayCommand]
        private void ProductClear()
        {
            BomLineModel.Product = null;
        }

        public event Action<bool, BOMLine?>? RequestClose;


        protected bool Validate(BOMLine bomLine)
        {
            // Checks run in order (product, then quantity above zero, then unit); only the first
            // failure is shown before returning false.
            if (bomLine.Product == null)
            {
                _messageDialogManager.Show("Produto inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }
            if (bomLine.ProductQuantity <= 0.0)
            {
                _messageDialogManager.Show("Quantidade inválida ou vazia", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }
            if (bomLine.UOM == null)
            {
                _messageDialogManager.Show("Unidade inválida ou vazia", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }
            return true;
        }

        [RelayCommand]
        private void Save()
        {
            BOMLine bomLine = BomLineModel.GetBOMLine();

            if (!Validate(bomLine)) return;

            // Passing true with the line tells the listener to accept it; Cancel passes false and
            // null.
            RequestClose?.Invoke(true, bomLine);
        }

        [RelayCommand]
        private void Cancel()
        {
            RequestClose?.Invoke(false, null);
        }
        #endregion
    }
}
