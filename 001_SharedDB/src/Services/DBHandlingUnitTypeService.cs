/*
 * Exposes the generic DBBaseEntityService for HandlingUnitType through IHandlingUnitTypeService,
 * adding no members of its own.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Common.Interfaces;

namespace Shared.DB.Services
{
    public class DBHandlingUnitTypeService : DBBaseEntityService<HandlingUnitType>, IHandlingUnitTypeService
    {
        /// <summary>
        /// Forwards all three dependencies unchanged to the base constructor; the body stores
        /// nothing.
        /// </summary>
        public DBHandlingUnitTypeService(AppDbContext dbContext, IHandlingUnitTypeRepository repository, IEntityEventStore entityEventStore) : base(dbContext, repository, entityEventStore)
        {

        }
    }
}
