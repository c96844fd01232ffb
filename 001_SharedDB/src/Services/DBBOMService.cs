using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.DB.Repositories;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    /// <summary>
    /// Bills of materials. The lines travel on the BOM (BOMDetailVM edits them in place, the
    /// product screen saves the BOM); they are stored after it, as DBProductService stores a
    /// product's packagings. A BOM sent without its list keeps its lines.
    /// </summary>
    public class DBBOMService : DBBaseEntityService<BOM>, IBOMService
    {
        private readonly DBBOMLineRepository _bomLineRepository;

        public DBBOMService(AppDbContext dbContext, IBOMRepository bomRepository, IEntityEventStore entityEventStore)
            : base(dbContext, bomRepository, entityEventStore)
        {
            _bomLineRepository = new DBBOMLineRepository(dbContext);
        }

        public override Task<BOM?> AddAsync(BOM bom) => SaveWithLinesAsync(bom, base.AddAsync);

        public override Task<BOM?> UpdateAsync(BOM bom) => SaveWithLinesAsync(bom, base.UpdateAsync);

        private async Task<BOM?> SaveWithLinesAsync(BOM bom, Func<BOM, Task<BOM?>> save)
        {
            var lines = bom.Lines;
            bom.Lines = null;
            bom.ActivityStatus = null;
            var saved = await save(bom);
            if (saved?.Id == null || lines == null) return saved;

            await SyncChildrenAsync(_bomLineRepository, _dbContext.BOMLines.Where(l => l.BOMId == saved.Id), lines, line =>
            {
                line.BOMId = saved.Id;
                line.ProductId = line.Product?.Id ?? line.ProductId;
                line.UOMId = line.UOM?.Id ?? line.UOMId;
                line.Product = null;
                line.UOM = null;
            });
            saved.Lines = lines;
            return saved;
        }
    }
}
