/*
 * Repository for Vehicle rows that searches by model and licence plate, sorts by plate ascending
 * by default, and finds one vehicle by exact plate without change tracking.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.DB.Interfaces;
using DbContext = Shared.Data.DbContexts.AppDbContext;
namespace Shared.DB.Repositories;

public class DBVehicleRepository : DBBaseEntityRepository<Data.Entities.Vehicle>, IVehicleRepository
{
    protected sealed override Expression<Func<Data.Entities.Vehicle, object>>[] SearchFields { get; init; }

    public DBVehicleRepository(DbContext dbContext) : base(dbContext)
    {
        SearchFields =
        [
            c => c.Model,
            c => c.LicensePlate
        ];
        DefaultOrder =
        [
            new  OrderCriterion<Data.Entities.Vehicle>(c =>c.LicensePlate,SortDirection.Ascending)
        ];
    }

    /// <summary>
    /// Returns the first vehicle whose plate equals the argument, or null. Each includes entry goes
    /// to Include as a navigation path string, so a misspelled path fails when the query runs.
    /// </summary>
    public async Task<Data.Entities.Vehicle?> FindByLicensePlateAsync(string licensePlate,string[]? includes=null)
    {
        var query = _dbSet.AsNoTracking().AsQueryable();

        query = query.Where(entity => entity.LicensePlate == licensePlate);

        if (includes != null)
        {
            foreach (var include in includes)
            {
                query = query.Include(include);
            }
        }

        return await query.FirstOrDefaultAsync();
    }
}
