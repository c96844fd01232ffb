/*
 * Serves product to handling-unit-type mappings. The constructor passes its dependencies to the
 * entity service base and keeps a typed repository reference. The one added query passes its
 * filter, includes and deleted-record flag straight to that repository.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBProductHandlingUnitTypeMappingService : DBBaseEntityService<ProductHandlingUnitTypeMapping>, IProductHandlingUnitTypeMappingService
    {
        private readonly IProductHandlingUnitTypeMappingRepository _productHandlingUnitTypeMappingRepository;

        public DBProductHandlingUnitTypeMappingService(AppDbContext dbContext, IProductHandlingUnitTypeMappingRepository repository, IEntityEventStore entityEventStore) : base(dbContext, repository, entityEventStore)
        {
            _productHandlingUnitTypeMappingRepository = repository;
        }

        /// <summary>
        /// includeDeleted defaults to false, so callers get the repository's non-deleted view
        /// unless they ask for deleted rows.
        /// </summary>
        public async Task<List<ProductHandlingUnitTypeMapping>> GetAllAsync(ProductHandlingUnitTypeMappingFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
        {
            return await _productHandlingUnitTypeMappingRepository.GetAllAsync(filter, includes, includeDeleted);
        }
    }
}
