/*
 * Serves EggGraderType entities through the generic entity service and adds no members. The
 * constructor only forwards the context, the repository and the event store to the base.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBEggGraderTypeService : DBBaseEntityService<EggGraderType>, IEggGraderTypeService
    {
        public DBEggGraderTypeService(
            AppDbContext dbContext,
            IEggGraderTypeRepository eggGraderTypeRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, eggGraderTypeRepository, entityEventStore)
        {
            
        }
    }
}
