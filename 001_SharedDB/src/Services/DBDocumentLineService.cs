/*
 * Serves DocumentLine entities through the generic entity service and adds one query listing the
 * lines of a given document. The id and the optional include list go to the document line
 * repository unchanged.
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
    public class DBDocumentLineService : DBBaseEntityService<DocumentLine>, IDocumentLineService
    {
        /// <summary>
        /// Typed as IDocumentLineRepository so that GetByDocumentIdAsync can be called on it.
        /// </summary>
        private readonly IDocumentLineRepository _documentLineRepository;

        public DBDocumentLineService(
            AppDbContext dbContext,
            IDocumentLineRepository documentLineRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, documentLineRepository, entityEventStore)
        {
            _documentLineRepository = documentLineRepository;
        }

        public async Task<List<DocumentLine>> GetByDocumentIdAsync(Guid documentId, string[]? includes = null)
        {
            return await _documentLineRepository.GetByDocumentIdAsync(documentId, includes);
        }
    }
}
