using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Version records.
	/// </summary>
	public interface IVersionInfoRepository : IBaseEntityRepository<VersionInfo>
	{
	}
}
