/*
 * Serves DocumentStatus entities through the generic entity service and adds a lookup by code. The
 * lookup forwards the code and the optional include list to the status repository and returns its
 * nullable result.
 */
using System;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBDocumentStatusService : DBBaseEntityService<DocumentStatus>, IDocumentStatusService
    {
        /// <summary>
        /// Typed as IDocumentStatusRepository so that FindByCodeAsync can be called on it.
        /// </summary>
        private readonly IDocumentStatusRepository _documentStatusRepository;

        public DBDocumentStatusService(
            AppDbContext dbContext,
            IDocumentStatusRepository documentStatusRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, documentStatusRepository, entityEventStore)
        {
            _documentStatusRepository = documentStatusRepository;
        }

        public async Task<DocumentStatus?> FindByCodeAsync(string code, string[]? includes = null)
        {
            return await _documentStatusRepository.FindByCodeAsync(code, includes);
        }
    }
}
