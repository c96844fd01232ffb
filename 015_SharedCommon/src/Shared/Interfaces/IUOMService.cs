using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Units of measure; GetSystemBaseUnitAsync gives the unit the system counts in.
	/// </summary>
	public interface IUOMService : IBaseEntityService<UOM>
	{
		Task<UOM?> GetSystemBaseUnitAsync();
	}
}
