using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBDriverService; the base service members plus its own.
	/// </summary>
	public interface IDriverService : IBaseEntityService<Driver>
	{
	}
}
