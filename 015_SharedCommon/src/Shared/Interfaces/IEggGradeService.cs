using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBEggGradeService; the base service members plus its own.
	/// </summary>
	public interface IEggGradeService : IBaseEntityService<EggGrade>
	{
	}
}
