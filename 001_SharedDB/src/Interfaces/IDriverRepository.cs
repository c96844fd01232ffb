using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Drivers.
	/// </summary>
	public interface IDriverRepository : IBaseEntityRepository<Driver>
	{
	}
}
