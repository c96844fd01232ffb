/*
 * Internal repository for User rows that finds users by username or PIN code and checks whether a
 * PIN code is already taken. All three queries run untracked and match the value exactly. The two
 * finders return the first match or null and accept optional include paths. Search covers
 * username, name, email and PIN code, and the default order is Name ascending.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.DB.Interfaces;
using DbContext = Shared.Data.DbContexts.AppDbContext;
namespace Shared.DB.Repositories;

internal class DBUserRepository : DBBaseEntityRepository<Data.Entities.User>, IUserRepository
{
    protected sealed override Expression<Func<Data.Entities.User, object>>[] SearchFields { get; init; }

    public DBUserRepository(DbContext appDbContext) : base(appDbContext)
    {
        SearchFields =
        [
            c => c.Username,
            c => c.Name,
            c => c.Email,
            c => c.PinCode
        ];
        DefaultOrder =
        [
            new  OrderCriterion<Data.Entities.User>(c =>c.Name,SortDirection.Ascending)
        ];
    }

    public async Task<Data.Entities.User?> FindByUsernameAsync(string username, string[]? includes = null)
    {
        var query = _dbSet.AsNoTracking().AsQueryable();

        query = query.Where(entity => entity.Username == username);

        if (includes != null)
        {
            foreach (var include in includes)
            {
                query = query.Include(include);
            }
        }

        return await query.FirstOrDefaultAsync();
    }

    public async Task<Data.Entities.User?> FindByPinCodeAsync(string pinCode, string[]? includes = null)
    {
        var query = _dbSet.AsNoTracking().AsQueryable();

        query = query.Where(entity => entity.PinCode == pinCode);

        if (includes != null)
        {
            foreach (var include in includes)
            {
                query = query.Include(include);
            }
        }

        return await query.FirstOrDefaultAsync();
    }

    public async Task<bool> PinCodeExistsAsync(string pinCode, Guid? userId = null)
    {
        var query = _dbSet.AsNoTracking().AsQueryable();

        query = query.Where(entity => entity.PinCode == pinCode);
        // Passing userId leaves that user out of the check, so re-saving a user with an unchanged
        // PIN gives false. With no id, any user holding the PIN counts, which is the case for a
        // user not yet saved.
        if (userId.HasValue)
        {
            query = query.Where(entity => entity.Id != userId);
        }

        return await query.AnyAsync();
    }
}
