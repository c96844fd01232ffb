/*
 * Service for pack spec products that keeps its own reference to the product repository, so it can
 * offer a lookup by product id next to the inherited operations.
 */
using Shared.DB.Interfaces;
using Shared.Data.Entities;
using Shared.Data.DbContexts;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBPackSpecProductService : DBBaseEntityService<PackSpecProduct>, IPackSpecProductService
    {
        /// <summary>
        /// The same instance the base class receives, held under its specific interface and set
        /// once in the constructor.
        /// </summary>
        private IPackSpecProductRepository _packSpecProductRepository;

        public DBPackSpecProductService(
            AppDbContext dbContext,
            IPackSpecProductRepository packSpecProductRepository,
            IEntityEventStore entityEventStore) : base(dbContext, packSpecProductRepository, entityEventStore)
        {
            _packSpecProductRepository = packSpecProductRepository;
        }

        /// <summary>
        /// The optional includes go straight through; the repository decides how to apply them.
        /// </summary>
        public async Task<List<PackSpecProduct>> GetByProductIdAsync(Guid productId, string[]? includes = null)
        {
            return await _packSpecProductRepository.GetByProductIdAsync(productId, includes);
        }
    }
}
