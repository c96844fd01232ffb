/*
 * Serves DocumentTypeDocumentStatusMapping entities through the generic entity service. It adds
 * one query that lists every mapping for a given document type id, handing that id and the
 * optional include list to the mapping repository unchanged.
 */
using System;
using System.Collections.Generic;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBDocumentTypeDocumentStatusMappingService : DBBaseEntityService<DocumentTypeDocumentStatusMapping>, IDocumentTypeDocumentStatusMappingService
    {
        /// <summary>
        /// Typed as the mapping repository interface because GetByDocumentTypeIdAsync is declared
        /// there rather than on the generic entity service.
        /// </summary>
        private readonly IDocumentTypeDocumentStatusMappingRepository _documentTypeDocumentStatusMappingRepository;

        public DBDocumentTypeDocumentStatusMappingService(
            AppDbContext dbContext,
            IDocumentTypeDocumentStatusMappingRepository documentTypeDocumentStatusMappingRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, documentTypeDocumentStatusMappingRepository, entityEventStore)
        {
            _documentTypeDocumentStatusMappingRepository = documentTypeDocumentStatusMappingRepository;
        }

        /// <summary>
        /// Returns the repository's list as is; includes names the related data the repository
        /// should load with each mapping.
        /// </summary>
        public async Task<List<DocumentTypeDocumentStatusMapping>> GetByDocumentTypeIdAsync(Guid documentTypeId, string[]? includes = null)
        {
            return await _documentTypeDocumentStatusMappingRepository.GetByDocumentTypeIdAsync(documentTypeId, includes);
        }

    }
}
