/*
 * Saves an egg grader together with its laying-house rows and product-mapping rows in one database
 * transaction, and looks graders up by code. AddAsync and UpdateAsync both go through _saveAsync.
 * It turns navigation objects into id columns, detaches the two child lists, stores the grader
 * row, then reconciles each child list against the rows stored for that grader. Each reconcile
 * rejects duplicates, deletes stored rows the caller left out, adds rows without an Id and updates
 * rows that have one. The created or updated event is raised only after the transaction commits.
 */
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
	public class DBEggGraderService : DBBaseEntityService<EggGrader>, IEggGraderService
	{
		/// <summary>
		/// Same instance as the base _repository, kept under its own interface for FindByCodeAsync
		/// and for storing the grader row.
		/// </summary>
		private readonly IEggGraderRepository _eggGraderRepository;
		private readonly IEggGraderLayingHouseRepository _eggGraderLayingHouseRepository;
		private readonly IEggGraderProductMappingRepository _eggGraderProductMappingRepository;

		public DBEggGraderService(	AppDbContext dbContext, 
									IEggGraderRepository eggGraderRepository, 
									IEggGraderLayingHouseRepository eggGraderLayingHouseRepository,
									IEggGraderProductMappingRepository eggGraderProductMappingRepository,
									IEntityEventStore entityEventStore) : base(dbContext, eggGraderRepository, entityEventStore)
		{
			_eggGraderRepository = eggGraderRepository;
			_eggGraderLayingHouseRepository = eggGraderLayingHouseRepository;
			_eggGraderProductMappingRepository = eggGraderProductMappingRepository;
		}

		public async Task<EggGrader?> FindByCodeAsync(string code, string[]? includes = null)
		{
			return await _eggGraderRepository.FindByCodeAsync(code, includes);
		}
		
		/// <summary>
		/// Unlike the base version, the event carries the entity the repository returned rather
		/// than the argument.
		/// </summary>
		public override async Task<EggGrader?> AddAsync(EggGrader eggGrader)
		{
			var result = await _saveAsync(eggGrader);
			await _entityEventStore.Raise(new EntityCreatedEvent<EggGrader>(result));
			return result;
		}
		
		public override async Task<EggGrader?> UpdateAsync(EggGrader eggGrader)
		{
			var result = await _saveAsync(eggGrader);
			await _entityEventStore.Raise(new EntityUpdatedEvent<EggGrader>(result));
			return result;
		}

		/// <summary>
		/// Serves both add and update, choosing between them from Id, so UpdateAsync given a grader
		/// without an Id still inserts it.
		/// </summary>
		private async Task<EggGrader?> _saveAsync(EggGrader eggGrader)
		{
			if (eggGrader == null)
			{
				throw new ArgumentNullException(nameof(eggGrader));
			}
			
			// Copying the related object's Id into the key and clearing the reference leaves only
			// the key column to carry the link.
			if (eggGrader.EggGraderType != null)
			{
				eggGrader.EggGraderTypeId = eggGrader.EggGraderType.Id;
				eggGrader.EggGraderType = null;
			}
			if (eggGrader.Location != null)
			{
				eggGrader.LocationId = eggGrader.Location.Id;
				eggGrader.Location = null;
			}

			// The grader row and all child changes commit together; any throw, including the
			// duplicate checks in the sync methods, rolls them all back.
			using var transaction = await _dbContext.Database.BeginTransactionAsync();
			
			try
			{
				// The child lists are taken off the grader before it is stored, so the repository
				// writes the grader row alone; a null list counts as empty, which deletes every
				// stored row of that kind.
				var eggGraderLayingHouses = eggGrader.LayingHouses?? new List<EggGraderLayingHouse>();
				eggGrader.LayingHouses = null;
				var eggGraderProductMappings = eggGrader.EggGraderProductMappings?? new List<EggGraderProductMapping>();
				eggGrader.EggGraderProductMappings = null;
				
				// The returned grader replaces the local one; the sync calls read its Id, so after
				// AddAsync it must carry the new key.
				if (!eggGrader.Id.HasValue)
				{
					eggGrader = await _eggGraderRepository.AddAsync(eggGrader);
				}
				else
				{
					eggGrader = await _eggGraderRepository.UpdateAsync(eggGrader);
				}
				
				await SyncEggGraderLayingHouses(eggGrader, eggGraderLayingHouses);
				await SyncEggGraderProductMappings(eggGrader, eggGraderProductMappings);
				
				await transaction.CommitAsync();
				
				return eggGrader;
			}
			catch (Exception)
			{
				await transaction.RollbackAsync();
				throw;
			}
		}
		
		private async Task SyncEggGraderLayingHouses(EggGrader eggGrader, List<EggGraderLayingHouse> eggGraderLayingHouses)
		{
			// Rows are keyed by Location.Id when that object is set, else by LocationId, and two
			// rows with neither set share the null key and are rejected too.
			if (eggGraderLayingHouses.GroupBy(ps => ps.Location != null ? ps.Location.Id : ps.LocationId).Any(g => g.Count() > 1))
			{
				throw new InvalidOperationException("Cannot have duplicate LocationId values for the same EggGrader.");
			}
			
			var storedLayingHouses = await _eggGraderLayingHouseRepository.GetByEggGraderIdAsync(eggGrader.Id!.Value);
			
			// Example: stored rows A and B, submitted A with its Id and a new C; B is deleted, C
			// added, A updated.
			var recordsToAdd = eggGraderLayingHouses.Where(ps => !ps.Id.HasValue).ToList();
			var recordsToUpdate = eggGraderLayingHouses.Where(ps => ps.Id.HasValue).ToList();
			var recordsToDelete = storedLayingHouses.ExceptBy(recordsToUpdate.Select(ps => ps.Id), cps => cps.Id).ToList();

			foreach (var recordToDelete in recordsToDelete)
			{
				await _eggGraderLayingHouseRepository.DeleteAsync(recordToDelete);
			}
			
			foreach (var recordToAdd in recordsToAdd)
			{
				// Every row, new or existing, is linked to this grader whatever EggGraderId it
				// arrived with.
				recordToAdd.EggGraderId = eggGrader.Id;
				await SaveEggGraderLayingHouseAsync(recordToAdd);
			}

			foreach (var recordToSave in recordsToUpdate)
			{
				recordToSave.EggGraderId = eggGrader.Id;
				await SaveEggGraderLayingHouseAsync(recordToSave);
			}
		}

		private async Task SaveEggGraderLayingHouseAsync(EggGraderLayingHouse eggGraderLayingHouse)
		{
			// LocationId stays as given when Location is null; both references are cleared so only
			// key columns are written.
			if (eggGraderLayingHouse.Location != null)
			{
				eggGraderLayingHouse.LocationId = eggGraderLayingHouse.Location.Id;
			}
			eggGraderLayingHouse.Location = null;
			eggGraderLayingHouse.EggGrader = null;
				
			if (!eggGraderLayingHouse.Id.HasValue)
			{
				await _eggGraderLayingHouseRepository.AddAsync(eggGraderLayingHouse);
			}
			else
			{
				await _eggGraderLayingHouseRepository.UpdateAsync(eggGraderLayingHouse);
			}
		}
		
		private async Task SyncEggGraderProductMappings(EggGrader eggGrader, List<EggGraderProductMapping> eggGraderProductMappings)
		{
			// Only the product is checked; the same EggGraderProduct may appear in several
			// mappings.
			if (eggGraderProductMappings.GroupBy(ps => ps.Product != null ? ps.Product.Id : ps.ProductId).Any(g => g.Count() > 1))
			{
				throw new InvalidOperationException("Cannot have duplicate ProductId values for the same EggGrader.");
			}
			
			var storedProductMappings = await _eggGraderProductMappingRepository.GetByEggGraderIdAsync(eggGrader.Id!.Value);
			
			var recordsToAdd = eggGraderProductMappings.Where(ps => !ps.Id.HasValue).ToList();
			var recordsToUpdate = eggGraderProductMappings.Where(ps => ps.Id.HasValue).ToList();
			var recordsToDelete = storedProductMappings.ExceptBy(recordsToUpdate.Select(ps => ps.Id), cps => cps.Id).ToList();

			foreach (var recordToDelete in recordsToDelete)
			{
				await _eggGraderProductMappingRepository.DeleteAsync(recordToDelete);
			}
			
			foreach (var recordToAdd in recordsToAdd)
			{
				recordToAdd.EggGraderId = eggGrader.Id;
				await SaveEggGraderProductMappingAsync(recordToAdd);
			}

			foreach (var recordToSave in recordsToUpdate)
			{
				recordToSave.EggGraderId = eggGrader.Id;
				await SaveEggGraderProductMappingAsync(recordToSave);
			}
		}

		private async Task SaveEggGraderProductMappingAsync(EggGraderProductMapping eggGraderProductMapping)
		{
			// The grader reference is dropped without copying its id, since the sync loop has
			// already set EggGraderId.
			eggGraderProductMapping.EggGrader = null;
			
			if (eggGraderProductMapping.EggGraderProduct != null)
			{
				eggGraderProductMapping.EggGraderProductId = eggGraderProductMapping.EggGraderProduct.Id;
				eggGraderProductMapping.EggGraderProduct = null;
			}
			if (eggGraderProductMapping.Product != null)
			{
				eggGraderProductMapping.ProductId = eggGraderProductMapping.Product.Id;
				eggGraderProductMapping.Product = null;
			}
			
			if (!eggGraderProductMapping.Id.HasValue)
			{
				await _eggGraderProductMappingRepository.AddAsync(eggGraderProductMapping);
			}
			else
			{
				await _eggGraderProductMappingRepository.UpdateAsync(eggGraderProductMapping);
			}
		}
	}
}
