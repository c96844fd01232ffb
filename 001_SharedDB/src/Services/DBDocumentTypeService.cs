/*
 * Serves DocumentType entities through the generic entity service and adds no methods. The
 * constructor passes the context, the repository and the event store to the base and also keeps
 * the repository in a typed field.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBDocumentTypeService : DBBaseEntityService<DocumentType>, IDocumentTypeService
    {
        private readonly IDocumentTypeRepository _documentTypeRepository;

        public DBDocumentTypeService(
            AppDbContext dbContext,
            IDocumentTypeRepository documentTypeRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, documentTypeRepository, entityEventStore)
        {
            _documentTypeRepository = documentTypeRepository;
        }
    }
}
