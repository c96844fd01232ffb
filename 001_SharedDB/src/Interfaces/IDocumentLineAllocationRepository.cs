/*
 * Repository for document line allocations, adding a list lookup by document line id.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	public interface IDocumentLineAllocationRepository : IBaseEntityRepository<DocumentLineAllocation>
	{
		Task<List<DocumentLineAllocation>> GetByDocumentLineIdAsync(Guid documentLineId, string[]? includes = null);
	}
}
