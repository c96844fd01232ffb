using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBCustomerService; the base service members plus its own.
	/// </summary>
	public interface ICustomerService : IBaseEntityService<Customer>
	{
		Task<Customer?> FindByCodeAsync(string code, string[]? includes = null);
		Task<Customer?> FindByVatNumberAsync(string vatNumber, string[]? includes = null);
	}
}
