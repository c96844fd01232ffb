using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Egg grader types.
	/// </summary>
	public interface IEggGraderTypeRepository : IBaseEntityRepository<EggGraderType>
	{
	}
}
