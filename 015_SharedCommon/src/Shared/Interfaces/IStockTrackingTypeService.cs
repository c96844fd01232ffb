using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBStockTrackingTypeService; the base service members plus its own.
	/// </summary>
	public interface IStockTrackingTypeService : IBaseEntityService<StockTrackingType>
	{
	}
}
