/*
 * Wraps the egg grader product repository in a service that saves each product inside a database
 * transaction and then raises an entity event. AddAsync and UpdateAsync both go through
 * _saveAsync. _saveAsync inserts when Id is null and updates otherwise, then commits; on any
 * exception it rolls back and rethrows. Because the event is raised only after _saveAsync returns,
 * a failed save never produces an event.
 */
using Shared.DB.Interfaces;
using Shared.Data.Entities;
using Shared.Data.DbContexts;
using Shared.Interfaces;
using Shared.Events.Interfaces;
using System.Linq.Expressions;
using Shared.Data;
using Microsoft.EntityFrameworkCore;
using Shared.Events;

namespace Shared.DB.Services
{
    public class DBEggGraderProductService : DBBaseEntityService<EggGraderProduct>, IEggGraderProductService
    {
        /// <summary>
        /// The same object is handed to the base class; it is kept here under its specific
        /// interface so the grader lookup can reach it.
        /// </summary>
        private readonly IEggGraderProductRepository _eggGraderProductRepository;

        public DBEggGraderProductService(
            AppDbContext dbContext,
            IEggGraderProductRepository productRepository,
            IEntityEventStore entityEventStore) : base(dbContext, productRepository, entityEventStore)
        {
            _eggGraderProductRepository = productRepository;
        }

        public async Task<List<EggGraderProduct>> GetByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null)
        {
            return await _eggGraderProductRepository.GetByEggGraderIdAsync(eggGraderId, includes);
        }

        /// <summary>
        /// The event type follows the method called, not the insert-or-update branch: an entity
        /// that already has an Id and is passed here is updated but still announced as created.
        /// </summary>
        public override async Task<EggGraderProduct> AddAsync(EggGraderProduct eggGraderProduct)
        {
            var result = await _saveAsync(eggGraderProduct);
            await _entityEventStore.Raise(new EntityCreatedEvent<EggGraderProduct>(result));
            return result;
        }

        public override async Task<EggGraderProduct> UpdateAsync(EggGraderProduct eggGraderProduct)
        {
            var result = await _saveAsync(eggGraderProduct);
            await _entityEventStore.Raise(new EntityUpdatedEvent<EggGraderProduct>(result));
            return result;
        }

        private async Task<EggGraderProduct> _saveAsync(EggGraderProduct eggGraderProduct)
        {
            // The using declaration disposes the transaction on every exit path, including after a
            // rollback.
            using var transaction = await _dbContext.Database.BeginTransactionAsync();
            try
            {
                if (eggGraderProduct.Id is null)
                {
                    eggGraderProduct = await _eggGraderProductRepository.AddAsync(eggGraderProduct);
                }
                else
                {
                    eggGraderProduct = await _eggGraderProductRepository.UpdateAsync(eggGraderProduct);
                }

                await transaction.CommitAsync();
                return eggGraderProduct;
            }
            catch
            {
                await transaction.RollbackAsync();
                // Rethrowing keeps the original exception and skips the event raised by the
                // caller.
                throw;
            }
        }
    }
}
