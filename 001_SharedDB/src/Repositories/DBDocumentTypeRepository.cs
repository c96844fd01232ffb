/*
 * Binds DocumentType entities to the shared base repository; its constructor sets SearchFields to
 * Id and Description, the expressions exposed to the base class as searchable fields.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    public class DBDocumentTypeRepository : DBBaseEntityRepository<DocumentType>, IDocumentTypeRepository
    {
        protected override Expression<Func<DocumentType, object>>[] SearchFields { get; init; }
        public DBDocumentTypeRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields =
            [
                c => c.Id,
                c => c.Description
            ];
        }
    }
}
