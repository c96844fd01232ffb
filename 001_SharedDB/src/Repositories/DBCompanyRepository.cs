using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// The company record, searchable by name and VAT number.
    /// </summary>
    public class DBCompanyRepository : DBBaseEntityRepository<Company>, ICompanyRepository
    {
        public DBCompanyRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Name, c => c.VatNumber];
        }
    }
}
