/*
 * Binds EggGrade entities to the shared base repository; its constructor sets SearchFields to Id
 * and Name, the expressions exposed to the base class as searchable fields.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    public class DBEggGradeRepository : DBBaseEntityRepository<EggGrade>, IEggGradeRepository
    {
        protected override Expression<Func<EggGrade, object>>[] SearchFields { get; init; }
        public DBEggGradeRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields =
            [
                c => c.Id,
                c => c.Name
            ];
        }
    }
}
