using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBLocationTypeService; the base service members plus its own.
	/// </summary>
	public interface ILocationTypeService : IBaseEntityService<LocationType>
	{
	}
}
