/*
 * Product types use the shared entity service as it is. The constructor only passes the context,
 * the product type repository and the event store to the base.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBProductTypeService : DBBaseEntityService<ProductType>, IProductTypeService
    {
        public DBProductTypeService(
            AppDbContext dbContext,
            IProductTypeRepository productTypeRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, productTypeRepository, entityEventStore)
        {
        }
    }
}
