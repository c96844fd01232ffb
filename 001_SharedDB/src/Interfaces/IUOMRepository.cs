using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Units of measure.
	/// </summary>
	public interface IUOMRepository : IBaseEntityRepository<UOM>
	{
	}
}
