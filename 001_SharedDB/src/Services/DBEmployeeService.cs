/*
 * Serves Employee entities through the generic entity service and adds a lookup by code. The
 * lookup hands the code and the optional include list to the employee repository and returns its
 * nullable result.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBEmployeeService : DBBaseEntityService<Employee>, IEmployeeService
    {
        /// <summary>
        /// Typed as IEmployeeRepository so that FindByCodeAsync can be called on it.
        /// </summary>
        private readonly IEmployeeRepository _employeeRepository;

        public DBEmployeeService(
            AppDbContext dbContext,
            IEmployeeRepository employeeRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, employeeRepository, entityEventStore)
        {
            _employeeRepository = employeeRepository;
        }

        public async Task<Employee?> FindByCodeAsync(string code, string[]? includes = null)
        {
            return await _employeeRepository.FindByCodeAsync(code, includes);
        }
    }
}
