using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Activity statuses.
	/// </summary>
	public interface IActivityStatusRepository : IBaseEntityRepository<ActivityStatus>
	{
	}
}
