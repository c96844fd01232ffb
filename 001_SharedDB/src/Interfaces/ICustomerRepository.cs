/*
 * Customer repository adding nullable single-result lookups by code and by vatNumber string.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	public interface ICustomerRepository : IBaseEntityRepository<Customer>
	{
		Task<Customer?> FindByCodeAsync(string code, string[]? includes = null);
		Task<Customer?> FindByVatNumberAsync(string vatNumber, string[]? includes = null);
	}
}
