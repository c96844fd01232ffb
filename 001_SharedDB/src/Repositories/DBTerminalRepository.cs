/*
 * Repository for Terminal rows built on the shared base repository. It names Code and Name as
 * search fields and sorts by Name ascending by default. It adds two untracked lookups, one by
 * exact terminal code and one by terminal type code. Each lookup can add navigation includes given
 * as property-path strings.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.DB.Interfaces;
using DbContext = Shared.Data.DbContexts.AppDbContext;
namespace Shared.DB.Repositories;

public class DBTerminalRepository : DBBaseEntityRepository<Data.Entities.Terminal>, ITerminalRepository
{
    protected sealed override Expression<Func<Data.Entities.Terminal, object>>[] SearchFields { get; init; }

    public DBTerminalRepository(DbContext dbContext) : base(dbContext)
    {
        SearchFields =
        [
            c => c.Code,
            c => c.Name
        ];
        DefaultOrder =
        [
            new  OrderCriterion<Data.Entities.Terminal>(c =>c.Name,SortDirection.Ascending)
        ];
    }
    public async Task<Data.Entities.Terminal?> FindByCodeAsync(string code,string[]? includes=null)
    {
        // AsNoTracking returns detached entities, so edits to them are not saved by this context
        // unless they are attached first.
        var query = _dbSet.AsNoTracking().AsQueryable();

        query = query.Where(entity => entity.Code == code);

        if (includes != null)
        {
            foreach (var include in includes)
            {
                query = query.Include(include);
            }
        }

        return await query.FirstOrDefaultAsync();
    }
    public async Task<List<Data.Entities.Terminal>> GetByTerminalTypeCodeAsync(string terminalTypeCode, string[]? includes = null)
    {
        var query = _dbSet.AsNoTracking().AsQueryable();

        // The null check leaves out terminals with no type. An unknown type code gives an empty
        // list, not null.
        query = query.Where(entity => entity.TerminalType != null && entity.TerminalType.Code == terminalTypeCode);

        if (includes != null)
        {
            foreach (var include in includes)
            {
                query = query.Include(include);
            }
        }

        return await query.ToListAsync();
    }
}
