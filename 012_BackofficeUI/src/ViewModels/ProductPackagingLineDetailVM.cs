/*
 * Backs a dialog for creating or editing one product packaging line. It loads activity statuses,
 * product types and units of measure from services, then wraps the incoming line in an editable
 * model. Its commands pick or clear a product, save and cancel. Product search opens a window
 * filtered to active products of the two allowed type codes, leaving out the excluded ids. Each
 * product change rebuilds the unit choices to units sharing the product unit's category and
 * preselects the product's own unit. Save turns the model back into an entity, validates it and
 * reports through RequestClose, which Cancel raises with false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Interfaces;

namespace Backoffice.UI.ViewModels
{
    public partial class ProductPackagingLineDetailVM : ObservableObject
    {
        private readonly IActivityStatusService _activityStatusService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IProductTypeService _productTypeService;
        private readonly IUOMService _uomService;
        private List<ActivityStatus> _activityStatuses = new();

        /// <summary>
        /// Passed straight into the search filter so products already used elsewhere cannot be
        /// picked again.
        /// </summary>
        private readonly List<Guid> _excludedProductIds;
        private List<ProductType> _productTypes = new();
        /// <summary>
        /// Full unit list loaded once; RefreshUOMOptions filters it without calling the service
        /// again.
        /// </summary>
        private List<UOM> _allUoms = new();

        [ObservableProperty]
        private List<UOM> uomOptions = new();

        [ObservableProperty]
        private ProductPackagingLineModel productPackagingLineModel = new();

        /// <summary>
        /// The flag is true for a validated save and false for cancel; on cancel the line argument
        /// is null.
        /// </summary>
        public event Action<bool, ProductPackagingLine>? RequestClose;

        /// <summary>
        /// Computed property, so every change of the model's Product must raise its notification by
        /// hand, as InitializeAsync and the property-changed handler do.
        /// </summary>
        public bool IsUOMEnabled => ProductPackagingLineModel.Product != null;

        public ProductPackagingLineDetailVM(List<Guid> excludedProductIds, ProductPackagingLine? productPackagingLine = null)
        {
            _activityStatusService = ServiceLocator.GetRequiredService<IActivityStatusService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _productTypeService = ServiceLocator.GetRequiredService<IProductTypeService>();
            _uomService = ServiceLocator.GetRequiredService<IUOMService>();

            _excludedProductIds = excludedProductIds;

            // Started without being awaited, so the model and unit options fill in after the
            // constructor has returned.
            InitializeAsync(productPackagingLine);
        }

        private async Task InitializeAsync(ProductPackagingLine? productPackagingLine)
        {
            // Data must be loaded first, because RefreshUOMOptions reads the full unit list.
            await RefreshDataAsync();

            if (productPackagingLine == null)
            {
                ProductPackagingLineModel = new ProductPackagingLineModel();
            }
            else
            {
                ProductPackagingLineModel = new ProductPackagingLineModel(productPackagingLine);

                // Atualiza as opções de UOM com base no produto atual
                RefreshUOMOptions();

                // Define a UOM selecionada com base no que veio da entidade
                ProductPackagingLineModel.UOM = UomOptions.FirstOrDefault(u => u.Id == productPackagingLine.UOMId);
            }

            // Subscribed only after the final model instance is assigned, so the handler watches
            // the model the view edits.
            ProductPackagingLineModel.PropertyChanged += ProductPackagingLineModel_PropertyChanged;
            OnPropertyChanged(nameof(IsUOMEnabled));
        }

        private void ProductPackagingLineModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ProductPackagingLineModel.Product))
            {
                RefreshUOMOptions();
                // Resets the unit to the new product's own unit, discarding any earlier choice;
                // clearing the product leaves UOM null.
                ProductPackagingLineModel.UOM = UomOptions.FirstOrDefault(u => u.Id == ProductPackagingLineModel.Product?.UOMId);
                OnPropertyChanged(nameof(IsUOMEnabled));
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
            // Any missing product, unit id or unknown unit yields an empty list rather than every
            // unit.
            if (ProductPackagingLineModel.Product == null || ProductPackagingLineModel.Product.UOMId == null)
            {
                UomOptions = new();
                return;
            }

            var uom = _allUoms.FirstOrDefault(u => u.Id == ProductPackagingLineModel.Product.UOMId);
            if (uom == null)
            {
                UomOptions = new();
                return;
            }

            // Example: if the product's unit is in a mass category, the options are every unit in
            // that same category.
            UomOptions = _allUoms.Where(u => u.CategoryId == uom.CategoryId).ToList();
        }

        private Product? ShowProductSearchWindow()
        {
            // First throws InvalidOperationException if no loaded status carries the active code.
            var activeStatus = _activityStatuses.First(s => s.Code == ActivityStatus.ActiveCode);

            var allowedProductTypeCodes = new[] { "consumable", "packingmaterial" };

            // Types whose Id is null are dropped, which makes the Id! unwrap below hold.
            var allowedProductTypes = _productTypes
                .Where(pt => pt.Id != null && allowedProductTypeCodes.Contains(pt.Code))
                .ToList();

            var productFilter = new ProductFilter
            {
                ActivityStatusId = activeStatus.Id,
                ProductTypeIds = allowedProductTypes.Select(pt => pt.Id!.Value).ToList(),
                ExcludedProductIds = _excludedProductIds
            };

            // Asks the search to load each product's UOM along with it.
            string[] includingProperties = { nameof(Product.UOM) };

            var window = new ProductSearchWindow(productFilter, includingProperties);
            var result = window.ShowDialog();

            // Only a confirmed dialog with a chosen product counts; closing or cancelling returns
            // null and leaves the current product untouched.
            if (result == true && window.Result != null)
                return window.Result;

            return null;
        }

        [RelayCommand]
        private void ProductSearch()
        {
            var product = ShowProductSearchWindow();
            if (product == null) return;

            ProductPackagingLineModel.Product = product;
        }

        [RelayCommand]
        private void ProductClear()
        {
            ProductPackagingLineModel.Product = null;
        }
        /// <summary>
        /// Checks product, then quantity (zero or negative fails), then unit; the first failure
        /// shows one error dialog and stops.
        /// </summary>
        protected bool Validate(ProductPackagingLine productPackagingLine)
        {
            if (productPackagingLine.Product == null)
            {
                _messageDialogManager.Show("Produto inválido ou vazio", "Erro Validação",
                    MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            if (productPackagingLine.Quantity <= 0)
            {
                _messageDialogManager.Show("Quantidade inválida ou vazia", "Erro Validação",
                    MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            if (productPackagingLine.UOM == null)
            {
                _messageDialogManager.Show("Unidade inválida ou vazia", "Erro Validação",
                    MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            return true;
        }


        [RelayCommand]
        private void Save()
        {
            // Validates the converted entity rather than the model, so the check sees exactly what
            // will be returned.
            var line = ProductPackagingLineModel.GetProductPackagingLine();   
            if (!Validate(line)) return;

            RequestClose?.Invoke(true, line);
        }

        [RelayCommand]
        private void Cancel()
        {
            RequestClose?.Invoke(false, null!);
        }
    }
}
