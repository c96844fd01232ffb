/*
 * Serves EggDefect entities through the generic entity service and adds nothing. The constructor
 * only hands the context, the repository and the event store to the base.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBEggDefectService : DBBaseEntityService<EggDefect>, IEggDefectService
    {
        public DBEggDefectService(
            AppDbContext dbContext,
            IEggDefectRepository eggDefectRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, eggDefectRepository, entityEventStore)
        {
            
        }
    }
}
