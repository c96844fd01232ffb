using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Lot types.
	/// </summary>
	public interface ILotTypeRepository : IBaseEntityRepository<LotType>
	{
	}
}
