/*
 * Logs in by user name and password or by PIN; each gives the user and a JWT, or null.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBAuthService.
	/// </summary>
	public interface IAuthService
	{
		Task<(User User, string JwtToken)?> Login(string username, string password);
		Task<(User User, string JwtToken)?> LoginWithPinCode(string pinCode);
	}
}
