using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBEggGraderTypeService; the base service members plus its own.
	/// </summary>
	public interface IEggGraderTypeService : IBaseEntityService<EggGraderType>
	{
	}
}
