using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Egg grades.
	/// </summary>
	public interface IEggGradeRepository : IBaseEntityRepository<EggGrade>
	{
	}
}
