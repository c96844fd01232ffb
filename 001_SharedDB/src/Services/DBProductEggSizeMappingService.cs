/*
 * Serves ProductEggSizeMapping entities through the generic DBBaseEntityService and adds two
 * reads, by product id and by filter, that delegate to the typed repository, which is also passed
 * to the base constructor.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Shared.Common.Interfaces;

namespace Shared.DB.Services
{
    public class DBProductEggSizeMappingService : DBBaseEntityService<ProductEggSizeMapping>, IProductEggSizeMappingService
    {
        /// <summary>
        /// Kept under its own type so the product-specific repository methods below can be called.
        /// </summary>
        private IProductEggSizeMappingRepository _ProductEggSizeMappingRepository;

        public DBProductEggSizeMappingService(AppDbContext dbContext, IProductEggSizeMappingRepository ProductEggSizeMappingRepository, IEntityEventStore entityEventStore) : base(dbContext, ProductEggSizeMappingRepository, entityEventStore)
        {
            _ProductEggSizeMappingRepository = ProductEggSizeMappingRepository;
        }

        //ProductEggSizeMapping에 대한 추가
        public async Task<List<ProductEggSizeMapping>> GetByProductIdAsync(Guid productId, string[] includes = null)
        {
            // Awaits and returns the repository's list as-is; includes passes through unchanged.
            return await _ProductEggSizeMappingRepository.GetByProductIdAsync(productId, includes);
        }

        /// <summary>
        /// Null filter and includeDeleted false are defaults whose effect the repository decides.
        /// </summary>
        public async Task<List<ProductEggSizeMapping>> GetAllAsync(ProductEggSizeMappingFilter filter = null, string[] includes = null, bool includeDeleted = false)
        {
            return await _ProductEggSizeMappingRepository.GetAllAsync(filter, includes, includeDeleted);
        }
    }
}
