using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBPackSpecProductService; the base service members plus its own.
	/// </summary>
	public interface IPackSpecProductService : IBaseEntityService<PackSpecProduct>
	{
		Task<List<PackSpecProduct>> GetByProductIdAsync(Guid productId, string[]? includes = null);
	}
}
