/*
 * Checks users against the user service, either by username and password or by a PIN code alone.
 * Both public methods work the same way: a private check returns the user or null, and only a
 * found user is returned, paired with the string GenerateJwtToken builds from the username. A
 * failed check returns null instead of throwing, whether the input was blank, the user unknown or
 * the password wrong, so callers can't tell which step failed.
 */
using System;
using Shared.Data.Entities;
using System.Threading.Tasks;
using BCrypt.Net;
using Shared.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;

namespace Shared.DB.Services
{
    public class DBAuthService : IAuthService
    {
        private readonly IUserService _userService;

        public DBAuthService(IUserService userService, IEntityEventStore entityEventStore)
        {
            _userService = userService;
        }

        public async Task<(User User, string JwtToken)?> Login(string username, string password)
        {
            var user = await AuthenticateUser(username, password);
            if (user != null)
            {
                var jwtToken = GenerateJwtToken(user.Username);
                return (user, jwtToken);
            }
            return null;
        }

        public async Task<(User User, string JwtToken)?> LoginWithPinCode(string pinCode)
        {
            var user = await AuthenticateUserWithPinCode(pinCode);
            if (user != null)
            {
                var jwtToken = GenerateJwtToken(user.Username);
                return (user, jwtToken);
            }
            return null;
        }

        private async Task<User?> AuthenticateUserWithPinCode(string pinCode)
        {
            // Blank or whitespace input returns null without a lookup.
            if (string.IsNullOrWhiteSpace(pinCode))
            {
                return null;
            }

            return await _userService.FindByPinCodeAsync(pinCode);
        }

        private async Task<User?> AuthenticateUser(string username, string password)
        {
            if (string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password))
                return null;

            var user = await _userService.FindByUsernameAsync(username);
            if (user == null)
                return null;

            // A user with no stored hash is refused before BCrypt.Verify runs, so an empty
            // Password never matches.
            if (string.IsNullOrEmpty(user.Password))
                return null;

            // Verify the password against the hash
            if (!BCrypt.Net.BCrypt.Verify(password, user.Password))
                return null;

            return user;
        }

        private string GenerateJwtToken(string username)
        {
            return username;
        }
    }
}
