/*
 * Serves DocumentLineAllocation entities through the generic entity service and adds one query
 * that lists the allocations of a given document line. The query passes the id and the optional
 * include list straight to the allocation repository.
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
    public class DBDocumentLineAllocationService : DBBaseEntityService<DocumentLineAllocation>, IDocumentLineAllocationService
    {
        /// <summary>
        /// Typed as IDocumentLineAllocationRepository because GetByDocumentLineIdAsync is called on
        /// that interface.
        /// </summary>
        private readonly IDocumentLineAllocationRepository _documentLineAllocationRepository;

        public DBDocumentLineAllocationService(
            AppDbContext dbContext,
            IDocumentLineAllocationRepository documentLineAllocationRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, documentLineAllocationRepository, entityEventStore)
        {
            _documentLineAllocationRepository = documentLineAllocationRepository;
        }

        /// <summary>
        /// Returns a list; the repository builds it from documentLineId, and includes is passed on
        /// as given.
        /// </summary>
        public async Task<List<DocumentLineAllocation>> GetByDocumentLineIdAsync(Guid documentLineId, string[]? includes = null)
        {
            return await _documentLineAllocationRepository.GetByDocumentLineIdAsync(documentLineId, includes);
        }
    }
}
