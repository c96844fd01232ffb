using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBEggDefectService; the base service members plus its own.
	/// </summary>
	public interface IEggDefectService : IBaseEntityService<EggDefect>
	{
	}
}
