/*
 * Service for stock tracking types built on the base entity service; it declares no members beyond
 * its constructor and a repository field.
 */
using Shared.DB.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Filters;
using Shared.Data;
using Shared.Data.Models;
using Shared.Interfaces;
using Shared.Events;

namespace Shared.DB.Services
{
    public class DBStockTrackingTypeService : DBBaseEntityService<StockTrackingType>, IStockTrackingTypeService
    {
        /// <summary>
        /// The same repository instance that the base class receives, kept here under its specific
        /// interface and assigned once in the constructor.
        /// </summary>
        private readonly IStockTrackingTypeRepository _stockTrackingTypeRepository;

        public DBStockTrackingTypeService(
            AppDbContext dbContext,
            IStockTrackingTypeRepository stockTrackingTypeRepository,
            IEntityEventStore entityEventStore) : base(dbContext, stockTrackingTypeRepository, entityEventStore)
        {
            _stockTrackingTypeRepository = stockTrackingTypeRepository;
        }
    }
}
