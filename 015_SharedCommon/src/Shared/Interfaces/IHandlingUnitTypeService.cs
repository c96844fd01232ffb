using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBHandlingUnitTypeService; the base service members plus its own.
	/// </summary>
	public interface IHandlingUnitTypeService : IBaseEntityService<HandlingUnitType>
	{
	}
}
