using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBEmployeeService; the base service members plus its own.
	/// </summary>
	public interface IEmployeeService : IBaseEntityService<Employee>
	{
		Task<Employee?> FindByCodeAsync(string code, string[]? includes = null);
	}
}
