/*
 * Adds three user operations to the shared entity service: lookup by username, lookup by PIN code,
 * and a check whether a PIN code is already taken. Each call goes straight to the user repository
 * with its arguments unchanged.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBUserService : DBBaseEntityService<User>, IUserService
    {
        private readonly IUserRepository _userRepository;

        public DBUserService(
            AppDbContext dbContext,
            IUserRepository userRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, userRepository, entityEventStore)
        {
            _userRepository = userRepository;
        }

        public async Task<User?> FindByUsernameAsync(string username, string[]? includes = null)
        {
            return await _userRepository.FindByUsernameAsync(username, includes);
        }

        public async Task<User?> FindByPinCodeAsync(string pinCode, string[]? includes = null)
        {
            return await _userRepository.FindByPinCodeAsync(pinCode, includes);
        }

        /// <summary>
        /// The optional userId is forwarded as it is. How it narrows the check is decided by the
        /// repository.
        /// </summary>
        public async Task<bool> PinCodeExistsAsync(string pinCode, Guid? userId = null)
        {
            return await _userRepository.PinCodeExistsAsync(pinCode, userId);
        }
    }
}
