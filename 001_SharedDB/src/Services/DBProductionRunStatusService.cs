/*
 * Service for production run statuses that adds nothing of its own: every operation comes from the
 * base entity service, built over the status repository, the app database context and the entity
 * event store.
 */
using Shared.DB.Interfaces;
using Shared.Data.Entities;
using Shared.Data.DbContexts;
using Shared.Interfaces;
using Shared.Events.Interfaces;
using System.Linq.Expressions;
using Shared.Data;
using Microsoft.EntityFrameworkCore;
using Shared.Events;

namespace Shared.DB.Services
{
    public class DBProductionRunStatusService : DBBaseEntityService<ProductionRunStatus>, IProductionRunStatusService
    {
        public DBProductionRunStatusService(
            AppDbContext dbContext,
            IProductionRunStatusRepository productionRunStatusRepository,
            IEntityEventStore entityEventStore) : base(dbContext, productionRunStatusRepository, entityEventStore)
        {
        }
    }
}
