using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Egg defects.
	/// </summary>
	public interface IEggDefectRepository : IBaseEntityRepository<EggDefect>
	{
	}
}
