using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBEggSizeService; the base service members plus its own.
	/// </summary>
	public interface IEggSizeService : IBaseEntityService<EggSize>
	{
	}
}
