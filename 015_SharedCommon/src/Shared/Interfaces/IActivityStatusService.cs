/*
 * Extends the generic ActivityStatus service with a list query that takes includes and an
 * include-deleted flag.
 */
using Shared.Data.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Shared.Interfaces
{
    public interface IActivityStatusService : IBaseEntityService<ActivityStatus>
    {
        Task<List<ActivityStatus>> GetAllAsync(string[] includes = null, bool includeDeleted = false);
    }
}
