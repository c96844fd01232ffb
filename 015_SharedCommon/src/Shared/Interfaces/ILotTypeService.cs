using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBLotTypeService; the base service members plus its own.
	/// </summary>
	public interface ILotTypeService : IBaseEntityService<LotType>
	{
	}
}
