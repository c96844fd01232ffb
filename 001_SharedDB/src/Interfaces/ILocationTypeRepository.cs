using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Location types.
	/// </summary>
	public interface ILocationTypeRepository : IBaseEntityRepository<LocationType>
	{
	}
}
