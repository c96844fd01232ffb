/*
 * Holds a required username and password pair for a login.
 */
namespace Shared.Auth
{
    public class LoginModel
    {
        public required string Username { get; set; }
        public required string Password { get; set; }
    }
}
