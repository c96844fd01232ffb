/*
 * Serves EggGrade entities through the generic entity service and adds nothing. The constructor
 * passes the IEggGradeRepository it receives, together with the context and the event store, to
 * the base.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBEggGradeService : DBBaseEntityService<EggGrade>, IEggGradeService
    {
        public DBEggGradeService(
            AppDbContext dbContext,
            IEggGradeRepository productTypeRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, productTypeRepository, entityEventStore)
        {
          
        }
    }
}
