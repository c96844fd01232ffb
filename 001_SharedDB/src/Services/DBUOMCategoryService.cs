/*
 * UOM categories use the shared entity service unchanged. The constructor passes the context, the
 * category repository and the event store to the base.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBUOMCategoryService : DBBaseEntityService<UOMCategory>, IUOMCategoryService
    {
        public DBUOMCategoryService(
            AppDbContext dbContext,
            IUOMCategoryRepository uomCategoryRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, uomCategoryRepository, entityEventStore)
        {
            
        }
    }
}
