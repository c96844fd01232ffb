using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBCompanyService.
	/// </summary>
	public interface ICompanyService
	{
		Task<Company?> GetAsync();
		Task<Company> UpdateAsync(Company company);
	}
}
