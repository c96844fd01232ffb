using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// The company record.
	/// </summary>
	public interface ICompanyRepository : IBaseEntityRepository<Company>
	{
	}
}
