/*
 * Declares two packaging material lookups for a pack spec product and a quantity; the second also
 * takes a location id and reports stock models for it.
 */
using Shared.Data.Entities;
using Shared.Data.Models;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBPackagingMaterialService.
	/// </summary>
	public interface IPackagingMaterialService
	{
		Task<List<PackagingMaterialStockModel>> GetPackagingMaterialsAsync(PackSpecProduct packSpecProduct, double quantity);
		Task<List<PackagingMaterialStockModel>> GetPackagingMaterialStockAsync(PackSpecProduct packSpecProduct, double quantity, Guid locationId);
	}
}
