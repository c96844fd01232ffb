/*
 * Saves a pack spec and its child records in one database transaction, then raises a created or
 * updated event after that transaction has committed. The save takes the operation-type, level and
 * product collections off the root, writes the root through its repository, and then reconciles
 * each collection against the rows stored for that pack spec. In that reconciliation, stored rows
 * whose Id is absent from the incoming list are deleted, rows without an Id are added, and rows
 * with an Id are updated. Each level repeats the same reconciliation for its materials. Before
 * each write, reference objects are reduced to their foreign-key Ids and back-references are
 * cleared.
 */
using Microsoft.EntityFrameworkCore;

using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBPackSpecService : DBBaseEntityService<PackSpec>, IPackSpecService
    {
        /// <summary>
        /// One repository for each kind of record a save touches; only _packSpecRepository is also
        /// handed to the base class.
        /// </summary>
        private readonly IPackSpecLevelRepository _packSpecLevelRepository;
        private readonly IPackSpecMaterialRepository _packSpecMaterialRepository;
        private readonly IPackSpecOperationTypeRepository _packSpecOperationTypeRepository;
        private readonly IPackSpecProductRepository _packSpecProductRepository;
        private readonly IPackSpecRepository _packSpecRepository;

        public DBPackSpecService(AppDbContext dbContext, IPackSpecLevelRepository packSpecLevelRepository, IPackSpecMaterialRepository packSpecMaterialRepository, IPackSpecOperationTypeRepository packSpecOperationTypeRepository, IPackSpecProductRepository packSpecProductRepository, IPackSpecRepository packSpecRepository, IEntityEventStore entityEventStore) : base(dbContext, packSpecRepository, entityEventStore)
        {
            _packSpecLevelRepository = packSpecLevelRepository;
            _packSpecMaterialRepository = packSpecMaterialRepository;
            _packSpecOperationTypeRepository = packSpecOperationTypeRepository;
            _packSpecProductRepository = packSpecProductRepository;
            _packSpecRepository = packSpecRepository;
        }

        /// <summary>
        /// Passed straight to the repository, which does the lookup by code and decides what an
        /// unknown code returns.
        /// </summary>
        public async Task<PackSpec?> FindByCodeAsync(string code, string[]? includes = null)
        {
            return await _packSpecRepository.FindByCodeAsync(code, includes);
        }

        /// <summary>
        /// The created event is raised only after _saveAsync has committed, so a failed save throws
        /// before any event is raised.
        /// </summary>
        public override async Task<PackSpec> AddAsync(PackSpec packSpec)
        {
            var newPackSpec = await _saveAsync(packSpec);

            await _entityEventStore.Raise(new EntityCreatedEvent<PackSpec>(newPackSpec));
            return newPackSpec;
        }

        /// <summary>
        /// Follows the same flow as AddAsync. Whether the root is inserted or updated is decided
        /// inside _saveAsync by its Id, not by which of these two methods was called.
        /// </summary>
        public override async Task<PackSpec> UpdateAsync(PackSpec packSpec)
        {
            var updatedPackSpec = await _saveAsync(packSpec);

            await _entityEventStore.Raise(new EntityUpdatedEvent<PackSpec>(updatedPackSpec));
            return updatedPackSpec;
        }

        /// <summary>
        /// Changes the caller's object in place: afterwards the passed pack spec's HandlingUnitType
        /// and its three child collections are null, whatever the repository returns.
        /// </summary>
        private async Task<PackSpec> _saveAsync(PackSpec packSpec)
        {
            if (packSpec == null)
                throw new ArgumentNullException(nameof(packSpec));

            // The transaction is begun on the service's context and committed only after all three
            // collection syncs finish; any exception rolls it back and is rethrown unchanged.
            using (var transaction = await _dbContext.Database.BeginTransactionAsync())
            {
                try
                {
                    // Only the handling-unit type's key is kept, so the repository is given no
                    // referenced object to write.
                    if (packSpec.HandlingUnitType != null)
                    {
                        packSpec.HandlingUnitTypeId = packSpec.HandlingUnitType.Id;
                        packSpec.HandlingUnitType = null;
                    }

                    // Each collection is taken off the root before the root is written and synced
                    // afterwards, because the syncs need the root's Id. A null collection becomes
                    // an empty list, which makes its sync delete every stored row of that kind;
                    // for example, a null PackSpecLevels with two stored levels deletes both.
                    var packSpecOperationTypes = packSpec.PackSpecOperationTypes ?? new List<PackSpecOperationType>();
                    packSpec.PackSpecOperationTypes = null;

                    var packSpecLevels = packSpec.PackSpecLevels ?? new List<PackSpecLevel>();
                    packSpec.PackSpecLevels = null;

                    var packSpecProducts = packSpec.PackSpecProducts ?? new List<PackSpecProduct>();
                    packSpec.PackSpecProducts = null;

                    // A missing Id means a new pack spec. The repository's return value replaces
                    // the local reference and the syncs read its Id, so that value must carry an
                    // assigned Id; otherwise packSpec.Id!.Value throws and the transaction rolls
                    // back.
                    if (!packSpec.Id.HasValue)
                    {
                        packSpec = await this._packSpecRepository.AddAsync(packSpec);
                    }
                    else
                    {
                        packSpec = await this._packSpecRepository.UpdateAsync(packSpec);
                    }

                    // The syncs run in this order: operation types, then levels with their
                    // materials, then products.
                    await SyncPackSpecOperationTypes(packSpec, packSpecOperationTypes);
                    await SyncPackSpecLevels(packSpec, packSpecLevels);
                    await SyncPackSpecProducts(packSpec, packSpecProducts);

                    await transaction.CommitAsync();
                    return packSpec;
                }
                catch
                {
                    await transaction.RollbackAsync();
                    throw;
                }
            }
        }

        /// <summary>
        /// Reconciles by Id only. For example, stored Ids 1, 2 and 3 with incoming rows Id 2 and
        /// one row without an Id deletes 1 and 3, adds the new row and updates 2. Every added or
        /// kept row gets the root's Id written into PackSpecId before it is saved.
        /// </summary>
        private async Task SyncPackSpecOperationTypes(PackSpec packSpec, List<PackSpecOperationType> packSpecOperationTypes)
        {
            var currentRecords = await _packSpecOperationTypeRepository.GetByPackSpecIdAsync(packSpec.Id!.Value);

            var recordsToAdd = packSpecOperationTypes.Where(ps => !ps.Id.HasValue).ToList();
            var recordsToUpdate = packSpecOperationTypes.Where(ps => ps.Id.HasValue).ToList();

            // ExceptBy keeps the stored rows whose Id matches no incoming Id. An incoming Id that
            // has no stored row is not deleted here and still goes down the update path.
            var recordsToDelete = currentRecords.ExceptBy(recordsToUpdate.Select(ps => ps.Id), cps => cps.Id).ToList();
            foreach (var record in recordsToDelete)
            {
                await _packSpecOperationTypeRepository.DeleteAsync(record);
            }

            foreach (var record in recordsToAdd)
            {
                record.PackSpecId = packSpec.Id;
                await SavePackSpecOperationTypeAsync(record);
            }

            foreach (var record in recordsToUpdate)
            {
                record.PackSpecId = packSpec.Id;
                await SavePackSpecOperationTypeAsync(record);
            }
        }

        /// <summary>
        /// This method is public and opens no transaction of its own; it is covered by one only
        /// when it runs inside _saveAsync. Clearing the back-reference leaves PackSpecId as the
        /// only link to the pack spec.
        /// </summary>
        public async Task SavePackSpecOperationTypeAsync(PackSpecOperationType packSpecOperationType)
        {
            // set any nav props we shouldn't save to null

            packSpecOperationType.PackSpec = null;

            if (!packSpecOperationType.Id.HasValue)
            {
                await _packSpecOperationTypeRepository.AddAsync(packSpecOperationType);
            }
            else
            {
                await _packSpecOperationTypeRepository.UpdateAsync(packSpecOperationType);
            }
        }

        /// <summary>
        /// Uses the same reconciliation as SyncPackSpecOperationTypes, but saving each level also
        /// reconciles that level's own materials through SavePackSpecLevelAsync.
        /// </summary>
        private async Task SyncPackSpecLevels(PackSpec packSpec, List<PackSpecLevel> packSpecLevels)
        {
            var currentRecords = await _packSpecLevelRepository.GetByPackSpecIdAsync(packSpec.Id!.Value);

            var recordsToAdd = packSpecLevels.Where(ps => !ps.Id.HasValue).ToList();
            var recordsToUpdate = packSpecLevels.Where(ps => ps.Id.HasValue).ToList();

            var recordsToDelete = currentRecords.ExceptBy(recordsToUpdate.Select(ps => ps.Id), cps => cps.Id).ToList();
            foreach (var record in recordsToDelete)
            {
                await _packSpecLevelRepository.DeleteAsync(record);
            }

            foreach (var record in recordsToAdd)
            {
                record.PackSpecId = packSpec.Id;
                await SavePackSpecLevelAsync(record);
            }

            foreach (var record in recordsToUpdate)
            {
                record.PackSpecId = packSpec.Id;
                await SavePackSpecLevelAsync(record);
            }
        }

        /// <summary>
        /// Materials are detached before the level is written and synced after it, since they need
        /// the level's Id.
        /// </summary>
        public async Task SavePackSpecLevelAsync(PackSpecLevel packSpecLevel)
        {
            // set any nav props we shouldn't save to null

            packSpecLevel.PackSpec = null;

            var packSpecMaterials = packSpecLevel.PackSpecMaterials ?? new List<PackSpecMaterial>();
            packSpecLevel.PackSpecMaterials = null;

            // The repository result is not kept here. SyncPackSpecMaterials reads the Id from this
            // same packSpecLevel object, so AddAsync must set a new level's Id on it, or Id!.Value
            // throws.
            if (!packSpecLevel.Id.HasValue)
            {
                await _packSpecLevelRepository.AddAsync(packSpecLevel);
            }
            else
            {
                await _packSpecLevelRepository.UpdateAsync(packSpecLevel);
            }

            await SyncPackSpecMaterials(packSpecLevel, packSpecMaterials);
        }

        /// <summary>
        /// Keyed on the level rather than the pack spec: stored materials are looked up by level
        /// Id, and added or kept rows get PackSpecLevelId set.
        /// </summary>
        private async Task SyncPackSpecMaterials(PackSpecLevel packSpecLevel, List<PackSpecMaterial> packSpecMaterials)
        {
            var currentRecords = await _packSpecMaterialRepository.GetByPackSpecLevelIdAsync(packSpecLevel.Id!.Value);

            var recordsToAdd = packSpecMaterials.Where(ps => !ps.Id.HasValue).ToList();
            var recordsToUpdate = packSpecMaterials.Where(ps => ps.Id.HasValue).ToList();

            var recordsToDelete = currentRecords.ExceptBy(recordsToUpdate.Select(ps => ps.Id), cps => cps.Id).ToList();
            foreach (var record in recordsToDelete)
            {
                await _packSpecMaterialRepository.DeleteAsync(record);
            }

            foreach (var record in recordsToAdd)
            {
                record.PackSpecLevelId = packSpecLevel.Id;
                await SavePackSpecMaterialAsync(record);
            }

            foreach (var record in recordsToUpdate)
            {
                record.PackSpecLevelId = packSpecLevel.Id;
                await SavePackSpecMaterialAsync(record);
            }
        }

        /// <summary>
        /// Each of the four references, when present, is reduced to its Id. A null reference leaves
        /// its Id field as it was, so a caller may supply either the object or only the Id.
        /// </summary>
        public async Task SavePackSpecMaterialAsync(PackSpecMaterial packSpecMaterial)
        {
            // set any nav props we shouldn't save to null

            packSpecMaterial.PackSpecLevel = null;

            if (packSpecMaterial.Product != null)
            {
                packSpecMaterial.ProductId = packSpecMaterial.Product.Id;
                packSpecMaterial.Product = null;
            }

            if (packSpecMaterial.UOM != null)
            {
                packSpecMaterial.UOMId = packSpecMaterial.UOM.Id;
                packSpecMaterial.UOM = null;
            }

            if (packSpecMaterial.SeparatorProduct != null)
            {
                packSpecMaterial.SeparatorProductId = packSpecMaterial.SeparatorProduct.Id;
                packSpecMaterial.SeparatorProduct = null;
            }

            if (packSpecMaterial.SeparatorUOM != null)
            {
                packSpecMaterial.SeparatorUOMId = packSpecMaterial.SeparatorUOM.Id;
                packSpecMaterial.SeparatorUOM = null;
            }

            if (!packSpecMaterial.Id.HasValue)
            {
                await _packSpecMaterialRepository.AddAsync(packSpecMaterial);
            }
            else
            {
                await _packSpecMaterialRepository.UpdateAsync(packSpecMaterial);
            }
        }

        /// <summary>
        /// Uses the same reconciliation as the other syncs, keyed on the pack spec Id and saving
        /// through SavePackSpecProductAsync.
        /// </summary>
        private async Task SyncPackSpecProducts(PackSpec packSpec, List<PackSpecProduct> packSpecProducts)
        {
            var currentRecords = await _packSpecProductRepository.GetByPackSpecIdAsync(packSpec.Id!.Value);

            var recordsToAdd = packSpecProducts.Where(ps => !ps.Id.HasValue).ToList();
            var recordsToUpdate = packSpecProducts.Where(ps => ps.Id.HasValue).ToList();

            var recordsToDelete = currentRecords.ExceptBy(recordsToUpdate.Select(ps => ps.Id), cps => cps.Id).ToList();
            foreach (var record in recordsToDelete)
            {
                await _packSpecProductRepository.DeleteAsync(record);
            }

            foreach (var record in recordsToAdd)
            {
                record.PackSpecId = packSpec.Id;
                await SavePackSpecProductAsync(record);
            }

            foreach (var record in recordsToUpdate)
            {
                record.PackSpecId = packSpec.Id;
                await SavePackSpecProductAsync(record);
            }
        }

        /// <summary>
        /// Clears the back-reference and reduces Product, QuantityUOM and TotalQuantityUOM to their
        /// Ids, then chooses add or update by whether Id has a value.
        /// </summary>
        public async Task SavePackSpecProductAsync(PackSpecProduct packSpecProduct)
        {
            // set any nav props we shouldn't save to null

            packSpecProduct.PackSpec = null;

            if (packSpecProduct.Product != null)
            {
                packSpecProduct.ProductId = packSpecProduct.Product.Id;
                packSpecProduct.Product = null;
            }

            if (packSpecProduct.QuantityUOM != null)
            {
                packSpecProduct.QuantityUOMId = packSpecProduct.QuantityUOM.Id;
                packSpecProduct.QuantityUOM = null;
            }

            if (packSpecProduct.TotalQuantityUOM != null)
            {
                packSpecProduct.TotalQuantityUOMId = packSpecProduct.TotalQuantityUOM.Id;
                packSpecProduct.TotalQuantityUOM = null;
            }

            if (!packSpecProduct.Id.HasValue)
            {
                await _packSpecProductRepository.AddAsync(packSpecProduct);
            }
            else
            {
                await _packSpecProductRepository.UpdateAsync(packSpecProduct);
            }
        }
    }
}
