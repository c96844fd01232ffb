/*
 * Serves Driver entities through the generic entity service with no members of its own. The
 * constructor only forwards its three dependencies to the base.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBDriverService : DBBaseEntityService<Driver>, IDriverService
    {
        public DBDriverService(
            AppDbContext dbContext,
            IDriverRepository driverRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, driverRepository, entityEventStore)
        {
            
        }
    }
}
