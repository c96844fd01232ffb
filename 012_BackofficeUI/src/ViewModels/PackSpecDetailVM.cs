/*
 * Backs a WPF screen for editing one pack specification: its header, handling unit type, allowed
 * operation types, and a set of levels that each hold materials. The constructor starts
 * InitializeAsync, which builds the operation-type checklist and loads handling unit types. It
 * then either prepares a blank spec or loads one by id. Every change to levels or materials is
 * followed by RefreshPackSpecMaterials, which rebuilds the grouped view the grid shows. Save
 * validates locally, checks that the code is unique, writes through IPackSpecService and reloads
 * the saved record.
 */
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Data;
using Backoffice.UI.Views;
using CloneExtensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Enums;
using Shared.Data.ValueObjects;
using Shared.DI.Infrastructure;
using Shared.Interfaces;

namespace Backoffice.UI.ViewModels
{
    public partial class PackSpecDetailVM : ObservableObject
    {
        #region Private Fields  
        /// <summary>
        /// Resolved through ServiceLocator in the constructor rather than injected, so the view
        /// model can be created with only an optional id.
        /// </summary>
        private readonly IHandlingUnitTypeService _handlingUnitTypeService;
        private readonly IPackSpecService _packSpecService;
        private readonly IMessageDialogManager _messageDialogManager;
        #endregion

        #region Properties
        /// <summary>
        /// Assigning this runs OnPackSpecModelChanged, which rebuilds the material view. It also
        /// re-evaluates Duplicate and Delete, whose availability depends on the model's Id.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        public PackSpecModel packSpecModel = new PackSpecModel();

        /// <summary>
        /// Loaded once by RefreshDataAsync. LoadPackSpecAsync matches the loaded spec's handling
        /// unit type against this list, so it must be filled first.
        /// </summary>
        [ObservableProperty]
        public List<HandlingUnitType> handlingUnitTypes = new();

        /// <summary>
        /// Holds one entry per operation type that can be used in a pack spec. IsSelected mirrors
        /// the current spec's saved associations and is what Save turns into PackSpecOperationType
        /// rows.
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<SelectableItem<OperationType>> selectableOperationTypes = new ObservableCollection<SelectableItem<OperationType>>();

        /// <summary>
        /// The grid's current row. Every level and material command finds its target level through
        /// this row's PackSpecLevel, so a change here re-evaluates all four of those commands.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(RemovePackSpecLevelCommand))]
        [NotifyCanExecuteChangedFor(nameof(AddPackSpecMaterialCommand))]
        [NotifyCanExecuteChangedFor(nameof(EditPackSpecMaterialCommand))]
        [NotifyCanExecuteChangedFor(nameof(RemovePackSpecMaterialCommand))]
        public PackSpecMaterialModel? selectedPackSpecMaterial;

        /// <summary>
        /// Replaced with a new view on every refresh instead of being updated in place.
        /// </summary>
        [ObservableProperty]
        public ListCollectionView sortedPackSpecMaterials;
        #endregion

        #region Constructor
        public PackSpecDetailVM(Guid? packSpecId = null)
        {
            _handlingUnitTypeService = ServiceLocator.GetRequiredService<IHandlingUnitTypeService>();
            _packSpecService = ServiceLocator.GetRequiredService<IPackSpecService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            // Starts with an empty view so the grid has something to bind to before the first
            // PackSpecModel assignment.
            SortedPackSpecMaterials = new ListCollectionView(new List<PackSpecMaterialModel>());
            // Not awaited, so the constructor returns before data arrives. InitializeAsync catches
            // its own exceptions and shows them in a dialog.
            InitializeAsync(packSpecId);
        }

        partial void OnPackSpecModelChanged(PackSpecModel value)
        {
            RefreshPackSpecMaterials();
        }

        private void RefreshPackSpecMaterials()
        {
            // Flattens all levels' materials into one new list. With no levels collection, an
            // empty list is used so the view is still valid.
            var allMaterials = PackSpecModel.PackSpecLevels?
                .SelectMany(level => level.PackSpecMaterials)
                .ToList() ?? new List<PackSpecMaterialModel>();

            // The view wraps a plain list that copies the levels' contents at this moment, so
            // later edits to a level are not seen until this method runs again. That is why each
            // mutating command calls it.
            SortedPackSpecMaterials = new ListCollectionView(allMaterials);
            // Sorts by LevelNumber, so levels appear in ascending order whatever order they were
            // added in. For example, materials at levels 2, 1, 3 display as 1, 2, 3.
            SortedPackSpecMaterials.SortDescriptions.Add(new System.ComponentModel.SortDescription(nameof(PackSpecMaterialModel.LevelNumber), System.ComponentModel.ListSortDirection.Ascending));
            // Groups rows by their level object, so each level's materials appear together under
            // one group.
            SortedPackSpecMaterials.GroupDescriptions.Add(new PropertyGroupDescription(nameof(PackSpecMaterialModel.PackSpecLevel)));
        }

        #endregion

        #region Lifecycle & Data Loading
        private async Task InitializeAsync(Guid? packSpecId)
        {
            try
            {
                // Rebuilds the checklist from scratch with nothing ticked. The selection is set
                // afterwards by PrepareNewPackSpec or LoadPackSpecAsync.
                var selectableOperationTypes = OperationType.List().Where(x => x.CanBeUsedInPackSpec);
                SelectableOperationTypes.Clear();
                foreach (var operationType in selectableOperationTypes)
                {
                    SelectableOperationTypes.Add(new SelectableItem<OperationType>(operationType, false));
                }

                // Must run before LoadPackSpecAsync, which looks up the spec's handling unit type
                // in HandlingUnitTypes.
                await RefreshDataAsync();

                if (packSpecId == null)
                {
                    PrepareNewPackSpec();
                    return;
                }

                await LoadPackSpecAsync((Guid)packSpecId);
            }
            catch (Exception exception)
            {
                _messageDialogManager.Show(exception.Message);
            }
        }
        protected async Task RefreshDataAsync()
        {
            HandlingUnitTypes = await _handlingUnitTypeService.GetAllAsync(null, false);
        }

        protected void PrepareNewPackSpec()
        {
            // A new spec starts active with no Id, which disables Duplicate and Delete until it is
            // saved.
            PackSpecModel = new PackSpecModel { Active = true };

            foreach (var selectableOperationType in SelectableOperationTypes)
            {
                selectableOperationType.IsSelected = false;
            }
        }

        /// <summary>
        /// Turns the current spec into an unsaved copy. Nulling every Id (spec, products, levels,
        /// materials) makes the next Save insert new rows instead of updating the originals. The
        /// operation-type ticks are left as they are.
        /// </summary>
        protected void DuplicatePackSpec()
        {
            var newPackSpec = PackSpecModel.GetPackSpec();

            newPackSpec.Id = null; // Set to null to save as new record 
            // Clearing the code forces the user to enter a new one: Validate rejects an empty
            // code, and ValidateDatabase would reject the original one.
            newPackSpec.Code = string.Empty;
            // For example, a spec named "Palete A" becomes "Palete A (copia)".
            newPackSpec.Name = $"{newPackSpec.Name} (copia)";
            newPackSpec.PackSpecProducts?.ForEach(packSpecProduct =>
            {
                packSpecProduct.Id = null; // Set to null to save as new record
            });

            newPackSpec.PackSpecLevels?.ForEach(level =>
            {
                level.Id = null; // Set to null to save as new record
                level.PackSpecMaterials?.ForEach(material =>
                {
                    material.Id = null; // Set to null to save as new record
                });
            });

            // Going through the property setter rebuilds the material view and disables Duplicate
            // and Delete, because the Id is now null.
            PackSpecModel = new PackSpecModel(newPackSpec);
        }

        protected async Task LoadPackSpecAsync(Guid seriesId)
        {
            // These navigation paths ask the service to fill in the products, levels, materials
            // and their related entities that the model and grid display.
            var includes = new[]
            {
                "PackSpecProducts",
                "PackSpecProducts.Product",
                "PackSpecProducts.TotalQuantityUOM",
                "PackSpecLevels",
                "PackSpecOperationTypes",
                "PackSpecLevels.PackSpecMaterials.Product",
                "PackSpecLevels.PackSpecMaterials.UOM",
                "PackSpecLevels.PackSpecMaterials.SeparatorProduct",
                "PackSpecLevels.PackSpecMaterials.SeparatorUOM"
            };

            var packSpec = await _packSpecService.FindByIdAsync(seriesId, includes);
            // In InitializeAsync and Save this exception is caught and its message shown to the
            // user.
            if (packSpec == null)
                throw new Exception("Especificação não encontrada");

            if (packSpec.HandlingUnitTypeId != null)
            {
                // Points the spec at the matching element of HandlingUnitTypes. If no element
                // matches, this becomes null, and Validate will then refuse to save until a type
                // is chosen.
                packSpec.HandlingUnitType = HandlingUnitTypes.FirstOrDefault(hut => hut.Id == packSpec.HandlingUnitTypeId);
            }
            PackSpecModel = new PackSpecModel(packSpec);

            // Collects the saved operation type codes. A spec with no associations yields an empty
            // set, so every checkbox ends up cleared.
            var saveOperationTypesCodes = packSpec.PackSpecOperationTypes?
                .Select(psot => psot.OperationTypeCode)
                .ToHashSet() ?? new HashSet<OperationTypeCode>();

            foreach (var item in SelectableOperationTypes)
            {
                item.IsSelected = saveOperationTypesCodes.Contains(item.Item.Code);
            }
        }

        /// <summary>
        /// Opens the material editor modally, on an empty material when none is given. It returns
        /// null when the dialog is cancelled (ShowDialog gives false or null) or when the window
        /// produced no result.
        /// </summary>
        protected PackSpecMaterial? ShowPackSpecMaterialDetailWindow(PackSpecMaterial? packSpecMaterial = null)
        {
            var window = new PackSpecMaterialDetailWindow(packSpecMaterial ?? new PackSpecMaterial());
            var result = window.ShowDialog();
            if (result == null || result == false || window.Result == null) return null;

            return window.Result;
        }


        #endregion
        #region Pack Spec Level Commands

        [RelayCommand]
        protected void AddPackSpecLevel()
        {
            // The new level number is one past the last material of the last level in the
            // collection, or 1 when there are no levels. For example, a last material at level 3
            // gives level 4.
            var lastLevel = PackSpecModel.PackSpecLevels.LastOrDefault();
            var lastMaterial = lastLevel?.PackSpecMaterials.LastOrDefault();

            int newLevelNumber = 1;

            if (lastMaterial != null)
            {
                newLevelNumber = lastMaterial.LevelNumber + 1;
            }

            PackSpecMaterial? packSpecMaterial = ShowPackSpecMaterialDetailWindow();

            // Cancelling the editor adds nothing, so an empty level is never created.
            if (packSpecMaterial == null) return;

            
            PackSpecLevel packSpecLevel = new PackSpecLevel
            {
                LevelNumber = newLevelNumber,

                PackSpecMaterials = new List<PackSpecMaterial> { packSpecMaterial }
            };

            // Links the material back to its level so the new level starts with exactly this one
            // material.
            packSpecMaterial.PackSpecLevel = packSpecLevel;

            PackSpecModel.PackSpecLevels.Add(new PackSpecLevelModel(packSpecLevel));



            RefreshPackSpecMaterials();
        }

        [RelayCommand(CanExecute = nameof(CanRemovePackSpecLevel))]
        protected void RemovePackSpecLevel()
        {
            if (SelectedPackSpecMaterial == null) return;
            var level = SelectedPackSpecMaterial.PackSpecLevel;
            if (level == null) return;

            // Removes the whole level of the selected row, including all its materials. Nothing
            // renumbers the remaining levels.
            PackSpecModel.PackSpecLevels.Remove(level);
            RefreshPackSpecMaterials();
        }

        protected bool CanRemovePackSpecLevel()
        {
            if (SelectedPackSpecMaterial == null) return false;
            if (SelectedPackSpecMaterial.PackSpecLevel == null) return false;
            return true;
        }
        #endregion
        #region Pack Spec Material Commands
        [RelayCommand(CanExecute = nameof(CanAddPackSpecMaterial))]
        protected void AddPackSpecMaterial()
        {
            if (SelectedPackSpecMaterial == null) return;
            var level = SelectedPackSpecMaterial.PackSpecLevel;
            if (level == null) return;
            
            var packSpecMaterial = ShowPackSpecMaterialDetailWindow();
            if (packSpecMaterial == null) return;

            // Creates the model tied to the selected row's level, which is what groups it under
            // that level in the refreshed view.
            var packSpecMaterialModel = new PackSpecMaterialModel(packSpecMaterial, level);

            level.PackSpecMaterials.Add(packSpecMaterialModel);
            RefreshPackSpecMaterials();
        }

        protected bool CanAddPackSpecMaterial()
        {
            if (SelectedPackSpecMaterial == null) return false;
            if (SelectedPackSpecMaterial.PackSpecLevel == null) return false;
            return true;
        }

        [RelayCommand]
        protected void HandleGridDoubleClick()
        {
            // Calls the edit method directly rather than through its command. The method's own
            // null checks make a double-click on no row do nothing.
            EditPackSpecMaterial();
        }

        [RelayCommand(CanExecute = nameof(CanEditPackSpecMaterial))]
        protected void EditPackSpecMaterial()
        {
            if (SelectedPackSpecMaterial == null) return;
            var level = SelectedPackSpecMaterial.PackSpecLevel;
            if (level == null) return;

            // The editor works on the entity taken from the selected model. The grid only changes
            // when the dialog is confirmed and the row is replaced below.
            var packSpecMaterial = SelectedPackSpecMaterial.GetPackSpecMaterial();
            var originalPackSpecMaterial = packSpecMaterial.GetClone();

            var detailWindow = new PackSpecMaterialDetailWindow(packSpecMaterial);
            var result = detailWindow.ShowDialog();
            if (result == null || result == false || detailWindow.Result == null) return;

            // If the selected model is no longer in its level's list, the edit is dropped.
            var index = level.PackSpecMaterials.IndexOf(SelectedPackSpecMaterial);
            if (index < 0) return;

            var packSpecMaterialModel = new PackSpecMaterialModel(detailWindow.Result, level);

            // Replacing at the same index keeps the material's position within its level.
            level.PackSpecMaterials.RemoveAt(index);
            level.PackSpecMaterials.Insert(index, packSpecMaterialModel);
            RefreshPackSpecMaterials();
        }

        protected bool CanEditPackSpecMaterial()
        {
            if (SelectedPackSpecMaterial == null) return false;
            if (SelectedPackSpecMaterial.PackSpecLevel == null) return false;
            return true;
        }

        [RelayCommand(CanExecute = nameof(CanRemovePackSpecMaterial))]
        protected void RemovePackSpecMaterial()
        {
            // Ensures the selection and its level are non-null before the null-forgiving
            // dereferences below.
            if (!CanRemovePackSpecLevel()) return;

            SelectedPackSpecMaterial!.PackSpecLevel!.PackSpecMaterials.Remove(SelectedPackSpecMaterial);
            RefreshPackSpecMaterials();
        }

        protected bool CanRemovePackSpecMaterial()
        {
            if (SelectedPackSpecMaterial == null) return false;
            var level = SelectedPackSpecMaterial.PackSpecLevel;
            if (level == null) return false;
            // A level must keep at least one material: Validate rejects empty levels, so the last
            // material can only go by removing its level.
            if (level.PackSpecMaterials.Count <= 1) return false;
            return true;
        }

        #endregion
        #region Operations

        /// <summary>
        /// The checks run in a fixed order, and only the first failure is reported and stops the
        /// save. A material counts as lacking a product or unit when the linked entity is missing
        /// or has no Id.
        /// </summary>
        protected bool Validate()
        {
            if (string.IsNullOrWhiteSpace(PackSpecModel.Code))
            {
                _messageDialogManager.Show("Código inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            if (string.IsNullOrWhiteSpace(PackSpecModel.Name))
            {
                _messageDialogManager.Show("Nome inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            if (PackSpecModel.HandlingUnitType == null)
            {
                _messageDialogManager.Show("Tipo de Unidade de Manuseamento inválida ou vazia", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            if (PackSpecModel.PackSpecLevels == null || PackSpecModel.PackSpecLevels.Count == 0)
            {
                _messageDialogManager.Show("Deve existir pelo menos um nível de especificação", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }
            
            if (PackSpecModel.PackSpecLevels.Any(level => level.PackSpecMaterials == null || level.PackSpecMaterials.Count == 0))
            {
                _messageDialogManager.Show("Deve existir pelo menos um material por nível de especificação", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            if (PackSpecModel.PackSpecLevels.Any(level => level.PackSpecMaterials.Any(material => material.Product == null || material.Product.Id == null)))
            {
                _messageDialogManager.Show("Todos os materiais devem ter um produto associado", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            if (PackSpecModel.PackSpecLevels.Any(level => level.PackSpecMaterials.Any(material => material.UOM == null || material.UOM.Id == null)))
            {
                _messageDialogManager.Show("Todos os materiais devem ter uma unidade de medida associada", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            return true;
        }

        protected async Task<bool> ValidateDatabase()
        {
            // The code is unique across specs. A match is allowed only when it is this same
            // record. A new spec (Id null) fails on any match.
            var packSpec = await _packSpecService.FindByCodeAsync(PackSpecModel.Code);
            if (packSpec != null)
                if (packSpec.Id != PackSpecModel.Id)
                {
                    _messageDialogManager.Show("Código já existe", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                    return false;
                }

            return true;
        }

        [RelayCommand]
        public async Task Save()
        {
            // Runs outside the try, since it only reads the model and shows dialogs.
            if (!Validate()) return;
            try
            {
                if (!await ValidateDatabase()) return;


                var packSpec = PackSpecModel.GetPackSpec();
                // Builds the association rows from the ticked checklist entries. For a new spec,
                // PackSpecId is still null at this point.
                packSpec.PackSpecOperationTypes = SelectableOperationTypes
                    .Where(x => x.IsSelected)
                    .Select(x => new PackSpecOperationType
                    {
                        PackSpecId = packSpec.Id,
                        OperationTypeCode = x.Item.Code
                    })
                    .ToList();

                // Chosen before saving, because after SaveAsync the returned spec always has an
                // Id.
                var message = packSpec.Id == null ? "Registo Criado!" : "Registo Atualizado!";

                packSpec = await _packSpecService.SaveAsync(packSpec);
                // Reloads the spec using the Id returned by the service, so the screen shows the
                // stored state, including newly assigned Ids, which enables Duplicate and Delete.
                await LoadPackSpecAsync(packSpec.Id!.Value);
                _messageDialogManager.Show(message, "Successo", MessageDialogButton.OK, MessageDialogIcon.Information);
            }
            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();
                Exception? current = ex;
                // Walks the inner-exception chain so nested errors are shown too, one message per
                // line.
                while (current != null)
                {
                    sb.AppendLine(current.Message);
                    current = current.InnerException;
                }
                _messageDialogManager.Show("Erro: " + sb, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        [RelayCommand]
        private void New()
        {
            PrepareNewPackSpec();
        }

        protected bool CanDuplicate()
        {
            // Only a saved record can be duplicated.
            return PackSpecModel.Id != null;
        }

        [RelayCommand(CanExecute = nameof(CanDuplicate))]
        private void Duplicate()
        {
            DuplicatePackSpec();
        }

        protected bool CanDelete()
        {
            // Only a saved record can be deleted.
            return PackSpecModel.Id != null;
        }

        [RelayCommand(CanExecute = nameof(CanDelete))]
        private async Task Delete()
        {
            MessageDialogResult result = _messageDialogManager.Show("Tem a certeza que quer apagar esta especificação?", "Confirmação", MessageDialogButton.YesNo, MessageDialogIcon.Question);

            // Anything other than an explicit Yes cancels the deletion.
            if (result != MessageDialogResult.Yes) return;

            try
            {
                await _packSpecService.DeleteAsync(PackSpecModel.GetPackSpec());
                // After a successful delete, the screen resets to a blank new spec.
                PrepareNewPackSpec();
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show("Erro ao apagar série: " + ex.Message, "Apagar Série", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        [RelayCommand]
        private async Task First()
        {
            PackSpec? series = await _packSpecService.GetFirstAsync();
            // The record is reloaded only when the service returns a record other than the one
            // already shown.
            if (series == null || series.Id == PackSpecModel.Id) return;

            await LoadPackSpecAsync((Guid)series.Id!);
        }

        [RelayCommand]
        private async Task Next()
        {
            // Next and Previous need a saved record to navigate from, so they do nothing on an
            // unsaved spec.
            if (PackSpecModel.Id == null) return;
            var series = await _packSpecService.GetNextAsync((Guid)PackSpecModel.Id);
            if (series == null || series.Id == PackSpecModel.Id) return;

            await LoadPackSpecAsync((Guid)series.Id!);
        }

        [RelayCommand]
        private async Task Previous()
        {
            if (PackSpecModel.Id == null) return;
            var series = await _packSpecService.GetPreviousAsync((Guid)PackSpecModel.Id);
            if (series == null || series.Id == PackSpecModel.Id) return;

            await LoadPackSpecAsync((Guid)series.Id!);
        }

        [RelayCommand]
        private async Task Last()
        {
            // Like First, this does not depend on the current record, so it also works from a new,
            // unsaved spec.
            var series = await _packSpecService.GetLastAsync();
            if (series == null || series.Id == PackSpecModel.Id) return;

            await LoadPackSpecAsync((Guid)series.Id!);
        }

        #endregion
    }
}
