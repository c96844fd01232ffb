/*
 * Exposes pack spec materials through the inherited entity operations only, passing the material
 * repository, context and event store to the base constructor.
 */
using Shared.DB.Interfaces;
using Shared.Data.Entities;
using Shared.Data.DbContexts;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBPackSpecMaterialService : DBBaseEntityService<PackSpecMaterial>, IPackSpecMaterialService
    {
        public DBPackSpecMaterialService(
            AppDbContext dbContext,
            IPackSpecMaterialRepository packSpecMaterialRepository,
            IEntityEventStore entityEventStore) : base(dbContext, packSpecMaterialRepository, entityEventStore)
        {
        }
    }
}
