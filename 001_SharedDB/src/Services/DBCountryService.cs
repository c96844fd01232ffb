/*
 * Serves Country entities through the generic entity service and adds a lookup by Iso2. The lookup
 * passes the code and the optional include list to the country repository unchanged.
 */
using System;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBCountryService : DBBaseEntityService<Country>, ICountryService
    {
        /// <summary>
        /// Held as ICountryRepository so that FindByIso2Async can be called on it.
        /// </summary>
        private readonly ICountryRepository _countryRepository;

        public DBCountryService(
            AppDbContext dbContext,
            ICountryRepository countryRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, countryRepository, entityEventStore)
        {
            _countryRepository = countryRepository;
        }

        public async Task<Country?> FindByIso2Async(string iso2, string[]? includes = null)
        {
            return await _countryRepository.FindByIso2Async(iso2, includes);
        }
    }
}
