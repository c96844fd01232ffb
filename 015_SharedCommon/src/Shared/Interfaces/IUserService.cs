using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Users, looked up by user name or PIN code.
	/// </summary>
	public interface IUserService : IBaseEntityService<User>
	{
		Task<User?> FindByUsernameAsync(string username, string[]? includes = null);
		Task<User?> FindByPinCodeAsync(string pinCode, string[]? includes = null);
		Task<bool> PinCodeExistsAsync(string pinCode, Guid? userId = null);
	}
}
