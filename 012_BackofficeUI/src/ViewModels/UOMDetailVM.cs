/*
 * View model for a form that shows one unit of measure, for creating, editing, duplicating and
 * deleting units and stepping through them with first, next, previous and last commands. Its
 * services come from the service locator in the constructor, which then starts loading without
 * awaiting it. The shared state is UomModel, the record being edited, and UomCategories, the list
 * the category picker draws from. Categories always load before a unit so that the unit's category
 * can be matched to an entry in that list. Save checks the form locally, then against all stored
 * units, and then reloads the saved record.
 */
using System.Text;
using System.Threading.Tasks;
using Backoffice.UI.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Client.Services;
using Shared.Common;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.Collections.ObjectModel;

namespace Backoffice.UI.ViewModels
{
    public partial class UOMDetailVM : ObservableObject
    {
        private readonly IEntityEventStore _entityEventStore;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IUIThreadHelper _uiThreadHelper;
        private readonly IUOMService _uomService;
        private readonly IUOMCategoryService _uomCategoryService;

        [ObservableProperty]
        private ObservableCollection<UOMCategory> uomCategories = [];

        /// <summary>
        /// Duplicate and Delete re-check whether they can run only when the whole model is
        /// replaced. Every method here changes UomModel by assigning a new instance, so Id changes
        /// always reach these checks.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private UOMModel uomModel = new();

        public UOMDetailVM(UOM? uom = null)
        {
            _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();
            _uomService = ServiceLocator.GetRequiredService<IUOMService>();
            _uomCategoryService = ServiceLocator.GetRequiredService<ApiUOMCategoryService>();

            // Category changes made elsewhere rebuild the list while keeping the current
            // selection. The handler holds the view model only weakly, so a closed one can be
            // freed.
            var weakSelf = new WeakReference<UOMDetailVM>(this);
            _entityEventStore.RegisterHandler<EntitiesChangedEvent<UOMCategory>>(evt =>
            {
                if (weakSelf.TryGetTarget(out var self))
                {
                    _ = self.RefreshUomCategories();
                }
            });

            // This call is not awaited. InitializeAsync catches its own exceptions, so a failed
            // load shows as a dialog instead of being lost.
            _ = InitializeAsync(uom?.Id);
        }

        /// <summary>
        /// A unit is loaded only after the categories, because LoadUomAsync looks up the unit's
        /// CategoryId in UomCategories. Any failure, including a missing unit, ends in a single
        /// error dialog.
        /// </summary>
        private async Task InitializeAsync(Guid? uomId)
        {
            try
            {
                await RefreshUomCategories(); // populate the list first
                if (uomId == null)
                {
                    PrepareNewUom();
                }
                else
                {
                    await LoadUomAsync(uomId.Value);
                }
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show("Erro ao carregar unidade: " + ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        /// <summary>
        /// Awaits every refresh passed to Task.WhenAll, which is currently only the category list.
        /// </summary>
        protected async Task RefreshData()
        {
            await Task.WhenAll(
                RefreshUomCategories()
            );
        }

        /// <summary>
        /// Runs on the UI thread because it changes the bound collection and the model. The
        /// selected category is remembered by Id, cleared, and looked up again in the new list. If
        /// category X was deleted elsewhere, the lookup returns null, the model loses its category,
        /// and ValidateInputs then blocks Save.
        /// </summary>
        protected async Task RefreshUomCategories()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // Fetch all categories
                UomCategories.Clear();
                var categories = await _uomCategoryService.GetAllAsync();
                Guid? selectedUomCategoryId = null;
                if (UomModel.Category != null)
                {
                    selectedUomCategoryId = UomModel.Category.Id;
                }
                // Clearing the selection first keeps the model from pointing at an object that is
                // no longer in the rebuilt list.
                UomModel.Category = null;
                foreach (var category in categories)
                {
                    // Populate UI list
                    UomCategories.Add(category);
                }
                if (selectedUomCategoryId != null)
                {
                    UomModel.Category = UomCategories.FirstOrDefault(u => u.Id == selectedUomCategoryId);
                }
            });
        }

        protected void PrepareNewUom()
        {
            // A new model has a null Id, so Duplicate and Delete are disabled until the record is
            // saved or loaded.
            UomModel = new UOMModel
            {
                Active = true
            };
        }

        protected void DuplicateUom()
        {
            // The copy keeps the abbreviation and the reference-unit flag. ValidateDatabase will
            // therefore reject it until the abbreviation is changed, and it will also reject a
            // copy of a category's reference unit.
            var copy = UomModel.GetUom();

            // Reset identifier so it's treated as a new unit
            copy.Id = null;

            // Adjust the name to differentiate
            copy.Name = copy.Name + " (copia)";

            // Assign a new model to the form
            UomModel = new UOMModel(copy);
        }

        private async Task LoadUomAsync(Guid uomId)
        {
            // Callers handle the thrown exception: InitializeAsync and Save catch it and show a
            // dialog.
            var uom = await _uomService.FindByIdAsync(uomId, []) ?? throw new Exception("Unidade não encontrada");
            if (uom.CategoryId != null)
            {
                // Swaps the loaded category for the matching object in UomCategories so that the
                // picker can show it as selected. If the category is not in the list, it becomes
                // null.
                uom.Category = UomCategories.FirstOrDefault(u => u.Id == uom.CategoryId);
            }
            UomModel = new UOMModel(uom);
        }

        // Validate user-entered data before saving
        protected bool ValidateInputs()
        {
            // Checks run in order, and the first failure shows one dialog and returns false. The
            // factor must be strictly positive, so 0 and -1 are both rejected.
            if (UomModel.Category is null)
            {
                _messageDialogManager.Show("Categoria inválida ou vazia", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }
            if (string.IsNullOrWhiteSpace(UomModel.Abbreviation))
            {
                _messageDialogManager.Show("Abreviatura inválida ou vazia", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }
            if (UomModel.Factor <= 0)
            {
                _messageDialogManager.Show("Fator de Conversão inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Requires a non-null Category, which Save ensures by calling ValidateInputs first. It
        /// loads every unit and compares abbreviations with an exact, case-sensitive match.
        /// </summary>
        protected async Task<bool> ValidateDatabase()
        {
            var uoms = await _uomService.GetAllAsync();
            // Validate Abbreviation 
            var suom = uoms.FirstOrDefault(c => c.Abbreviation == UomModel.Abbreviation);
            if (suom != null)
            {
                // A match on the record itself is allowed. A new record has a null Id, so any
                // match rejects it.
                if (suom.Id != UomModel.Id)
                {
                    _messageDialogManager.Show("Abreviatura já existe", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                    return false;
                }
            }
            // Validate Unique ReferenceUnitPerCategory
            var filteredList = uoms.Where(u => u.Id != UomModel.Id && u.CategoryId == UomModel.Category.Id).ToList();
            // The record being edited is left out of filteredList. If R is the only reference unit
            // in its category, unticking R's reference flag leaves no reference unit in the list,
            // so the save is rejected.
            if (!UomModel.IsReferenceUnit)
            {
                // Not a referenceUnit, check if there's at least 1 referenceUnit
                bool hasReference = filteredList.Any(u => u.IsReferenceUnit);
                if (!hasReference)
                {
                    _messageDialogManager.Show("Categoria não tem nenhuma unidade de referência", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                    return false;
                }
            }
            else
            {
                // This is a referenceUnit, check if another referenceUnit exists
                bool hasOtherReference = filteredList.Any(u => u.IsReferenceUnit);
                if (hasOtherReference)
                {
                    _messageDialogManager.Show("Categoria já tem uma unidade de referência", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                    return false;
                }
            }
            return true;
        }

        [RelayCommand]
        public async Task Save()
        {
            if (!ValidateInputs())
            {
                return;
            }
            try
            {
                // Database checks sit inside the try block, so a failed GetAllAsync ends in the
                // error dialog.
                if (!await ValidateDatabase())
                {
                    return;
                }

                var uom = UomModel.GetUom();
                uom.Category = null; // Making sure it's not being saved
                // The message is chosen before saving because the returned record always carries
                // an Id.
                var message = uom.Id == null ? "Registo Criado!" : "Registo Atualizado!";
                uom = await _uomService.SaveAsync(uom);
                // Reloads the saved record so that the form shows the stored values and the
                // category object taken from UomCategories.
                await LoadUomAsync(uom.Id!.Value);
                _messageDialogManager.Show(message, "Successo", MessageDialogButton.OK, MessageDialogIcon.Information);
            }
            catch (Exception ex)
            {
                // Adds one line for the outer exception and one for each inner exception, down the
                // whole chain.
                var messageBuilder = new StringBuilder();
                while (ex != null)
                {
                    messageBuilder.AppendLine(ex.Message);
                    ex = ex.InnerException!;
                }
                _messageDialogManager.Show("Erro: " + messageBuilder, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        [RelayCommand]
        private void New()
        {
            // Discards unsaved edits without asking.
            PrepareNewUom();
        }

        protected bool CanDuplicate()
        {
            // Only a saved record can be duplicated.
            return UomModel.Id != null;
        }

        [RelayCommand(CanExecute = nameof(CanDuplicate))]
        private void Duplicate()
        {
            DuplicateUom();
        }

        [RelayCommand(CanExecute = nameof(CanDelete))]
        private async Task Delete()
        {
            // Nothing is deleted unless the user answers OK.
            var result = _messageDialogManager.Show("Tem a certeza que quer apagar esta unidade?", "Confirmação", MessageDialogButton.OKCancel, MessageDialogIcon.Question);
            if (result != MessageDialogResult.OK)
            {
                return;
            }
            try
            {
                await _uomService.DeleteAsync(UomModel.GetUom());
                // After a successful delete, the form resets to a blank new unit, which also
                // disables Duplicate and Delete.
                PrepareNewUom();
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show("Erro ao apagar unidade: " + ex.Message, "Apagar Unidade", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        protected bool CanDelete()
        {
            // Requires a saved record that is not a system base unit.
            return UomModel.Id != null && !UomModel.IsSystemBaseUnit;
        }

        [RelayCommand]
        private async Task First()
        {
            var uom = await _uomService.GetFirstAsync();
            // Skips the reload when nothing comes back or that unit is already shown.
            if (uom == null || uom.Id == UomModel.Id)
            {
                return;
            }
            await LoadUomAsync(uom.Id!.Value);
        }

        [RelayCommand]
        private async Task Next()
        {
            // Next and Previous step from the current Id, so on an unsaved form they do nothing.
            if (UomModel.Id == null)
            {
                return;
            }
            var uom = await _uomService.GetNextAsync(UomModel.Id.Value);
            if (uom == null || uom.Id == UomModel.Id)
            {
                return;
            }
            await LoadUomAsync(uom.Id!.Value); // This is for when the user navigates Forward
        }

        [RelayCommand]
        private async Task Previous()
        {
            if (UomModel.Id == null)
            {
                return;
            }
            // A null result or the same Id leaves the current record on screen.
            var uom = await _uomService.GetPreviousAsync(UomModel.Id.Value);
            if (uom == null || uom.Id == UomModel.Id)
            {
                return;
            }
            await LoadUomAsync(uom.Id!.Value);
        }

        [RelayCommand]
        private async Task Last()
        {
            // Like First, this does not reload a unit that is already shown.
            var uom = await _uomService.GetLastAsync();
            if (uom == null || uom.Id == UomModel.Id)
            {
                return;
            }
            await LoadUomAsync(uom.Id!.Value);
        }
    }
}
