using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Stock tracking types.
	/// </summary>
	public interface IStockTrackingTypeRepository : IBaseEntityRepository<StockTrackingType>
	{
	}
}
