/*
 * Backs a detail dialog for creating or editing a product's handling-unit-type mapping, holding a
 * quantity, a handling unit type and a unit of measure. The constructor copies any given mapping
 * into an editable model and starts loading both lookup lists, after which the model's selections
 * are resolved against them. Save validates the model and, on success, reports the built entity
 * through RequestClose, while Cancel reports false with no entity.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Backoffice.UI.ViewModels
{
    public partial class ProductHandlingUnitTypeMappingDetailVM : ObservableObject
    {
        [ObservableProperty]
        private ProductHandlingUnitTypeMappingModel productHandlingUnitTypeMappingModel = new();

        [ObservableProperty]
        public List<HandlingUnitType> handlingUnitTypes = new();

        [ObservableProperty]
        public List<UOM> uoms = new();

        private readonly IHandlingUnitTypeService _handlingUnitTypeService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IUOMService _uomService;

        /// <summary>
        /// The flag is true only when Save passes validation, paired with the entity; Cancel sends
        /// false with null.
        /// </summary>
        public event Action<bool, ProductHandlingUnitTypeMapping?>? RequestClose;

        public ProductHandlingUnitTypeMappingDetailVM(ProductHandlingUnitTypeMapping? productHandlingUnitTypeMapping = null)
        {
            _handlingUnitTypeService = ServiceLocator.GetRequiredService<IHandlingUnitTypeService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _uomService = ServiceLocator.GetRequiredService<IUOMService>();
            if (productHandlingUnitTypeMapping != null)
                ProductHandlingUnitTypeMappingModel = new(productHandlingUnitTypeMapping);

            // Runs without being awaited, so the lookup lists and selections arrive after the
            // constructor has returned.
            InitializeAsync();
        }

        private async Task InitializeAsync()
        {
            await RefreshDataAsync();

            // A model with an Id is treated as existing, and its stored ids are matched against
            // the loaded lists. A new one takes the first entry of each list, or null when a list
            // is empty, which Validate then rejects.
            if (ProductHandlingUnitTypeMappingModel.Id != null)
            {
                ProductHandlingUnitTypeMappingModel.HandlingUnitType = HandlingUnitTypes.FirstOrDefault(hut => hut.Id == ProductHandlingUnitTypeMappingModel.HandlingUnitTypeId);
                ProductHandlingUnitTypeMappingModel.UOM = Uoms.FirstOrDefault(uom => uom.Id == ProductHandlingUnitTypeMappingModel.UOMId);
            }
            else
            {
                ProductHandlingUnitTypeMappingModel.HandlingUnitType = HandlingUnitTypes.FirstOrDefault();
                ProductHandlingUnitTypeMappingModel.UOM = Uoms.FirstOrDefault();
            }

            await Task.CompletedTask;
        }

        protected async Task RefreshDataAsync()
        {
            // Whole new lists are assigned through the generated property setters, so bound views
            // are notified.
            this.HandlingUnitTypes = await _handlingUnitTypeService.GetAllAsync();
            this.Uoms = await _uomService.GetAllAsync();
        }

        protected bool Validate()
        {
            // Checks run in order and stop at the first failure, so one message is shown per
            // attempt.
            if (ProductHandlingUnitTypeMappingModel.Quantity == 0)
            {
                _messageDialogManager.Show("Quantidade inválida ou vazia", "Erro Validação");
                return false;
            }
            
            if (ProductHandlingUnitTypeMappingModel.HandlingUnitType == null)
            {
                _messageDialogManager.Show("Unidade de Manuseamento inválida ou vazia", "Erro Validação");
                return false;
            }

            if (ProductHandlingUnitTypeMappingModel.UOM == null)
            {
                _messageDialogManager.Show("Unidade de Medida inválida ou vazia", "Erro Validação");
                return false;
           }

            return true;
        }

        [RelayCommand]
        private void Save()
        {
            if (!Validate())
                return;

            // The entity is built from the model only after every check has passed.
            RequestClose?.Invoke(true, ProductHandlingUnitTypeMappingModel.GetProductHandlingUnitTypeMapping());
        }

        [RelayCommand]
        private void Cancel()
        {
            RequestClose?.Invoke(false, null);
        }
    }
}
