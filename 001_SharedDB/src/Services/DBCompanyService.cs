/*
 * Reads and updates the company record by delegating straight to the company repository. GetAsync
 * takes no id and always asks for the same fixed key, so it returns that one record or null.
 */
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBCompanyService : ICompanyService
    {
        private readonly ICompanyRepository _companyRepository;

        public DBCompanyService(ICompanyRepository companyRepository)
        {
            _companyRepository = companyRepository;
        }

        public async Task<Company?> GetAsync()
        {
            return await _companyRepository.FindByIdAsync(Guid.Empty);
        }

        public async Task<Company> UpdateAsync(Company company)
        {
            return await _companyRepository.UpdateAsync(company);
        }
    }
}
