using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Handling unit types.
	/// </summary>
	public interface IHandlingUnitTypeRepository : IBaseEntityRepository<HandlingUnitType>
	{
	}
}
