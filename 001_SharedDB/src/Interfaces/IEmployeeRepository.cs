/*
 * Employee repository adding a nullable lookup by code string.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	public interface IEmployeeRepository : IBaseEntityRepository<Employee>
	{
		Task<Employee?> FindByCodeAsync(string code, string[]? includes = null);
	}
}
