/*
 * Saves products together with their packagings and each packaging's lines, and reads products by
 * reference, by filter or by page. Add and update follow one path: the product is saved without
 * its packagings; the packagings are synced against the rows stored for that product; each
 * packaging's lines are synced against that packaging's stored rows; the lists are put back on the
 * returned product. Count and page reads both go through the product repository with the same
 * search and filter.
 */
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.DB.Repositories;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBProductService : DBBaseEntityService<Product>, IProductService
    {
        private readonly IProductRepository _productRepository;
        private readonly IProductPackagingRepository _productPackagingRepository;
        private readonly IProductPackagingLineRepository _productPackagingLineRepository;

        public DBProductService(
            AppDbContext dbContext,
            IProductRepository productRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, productRepository, entityEventStore)
        {
            _productRepository = productRepository;
            // Both child repositories are created here on this service's DbContext rather than
            // injected.
            _productPackagingRepository = new DBProductPackagingRepository(dbContext);
            _productPackagingLineRepository = new DBProductPackagingLineRepository(dbContext);
        }

        public override Task<Product?> AddAsync(Product product) => SaveWithPackagingsAsync(product, base.AddAsync);

        public override Task<Product?> UpdateAsync(Product product) => SaveWithPackagingsAsync(product, base.UpdateAsync);

        /// <summary>
        /// The packagings and their lines travel on the product (ProductPackagingDetailVM edits
        /// them in place); they are stored after it. A product sent without its list keeps its
        /// packagings.
        /// </summary>
        private async Task<Product?> SaveWithPackagingsAsync(Product product, Func<Product, Task<Product?>> save)
        {
            var packagings = product.ProductPackagings;
            // The list is detached before the base save, so that save receives the product with no
            // packagings. The list is held in a local and synced separately afterwards.
            product.ProductPackagings = null;
            var saved = await save(product);
            // If the save gives null or no Id, the method stops here, so no child row is written
            // without a product Id to point at.
            if (saved?.Id == null || packagings == null) return saved;

            // The lines are captured per packaging object before the sync, because the preparation
            // step below clears ProductPackagingLines. If the same packaging object is listed
            // twice, ToDictionary throws.
            var lines = packagings.ToDictionary(p => p, p => p.ProductPackagingLines);
            await SyncChildrenAsync(_productPackagingRepository, _dbContext.ProductPackagings.Where(p => p.ProductId == saved.Id), packagings, packaging =>
            {
                packaging.ProductId = saved.Id;
                packaging.Product = null;
                packaging.ProductPackagingLines = null;
            });
            // Only packagings sent with a lines list are synced; a packaging whose lines are null
            // keeps its stored lines. packaging.Id is read only after the packaging sync has run.
            foreach (var (packaging, packagingLines) in lines.Where(l => l.Value != null))
            {
                await SyncChildrenAsync(_productPackagingLineRepository, _dbContext.ProductPackagingLines.Where(l => l.ProductPackagingId == packaging.Id), packagingLines, line =>
                {
                    line.ProductPackagingId = packaging.Id;
                    line.ProductPackaging = null;
                    // The packaging dialog sets the Product and UOM objects alone.
                    line.ProductId = line.Product?.Id ?? line.ProductId;
                    line.UOMId = line.UOM?.Id ?? line.UOMId;
                    line.Product = null;
                    line.UOM = null;
                });
                // The lines go back on each packaging and the packagings on the saved product, so
                // the caller gets back what it sent, with the foreign keys filled in.
                packaging.ProductPackagingLines = packagingLines;
            }
            saved.ProductPackagings = packagings;
            return saved;
        }

        public async Task<Product?> FindByReferenceAsync(string reference, string[]? includes = null)
        {
            return await _productRepository.FindByReferenceAsync(reference, includes);
        }

        public async Task<List<Product>> GetAllAsync(ProductFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
        {
            return await _productRepository.GetAllAsync(filter, includes, includeDeleted);
        }

        /// <summary>
        /// The same page clamping as the base GetPaginatedAsync, with the filter applied to both
        /// the count and the page.
        /// </summary>
        public async Task<PaginatedResult<Product>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, ProductFilter? filter = null, string[]? includes = null)
        {
            var totalItemCount = await _productRepository.GetCountAsync(search, filter);
            // 45 items at size 20 give ceil(2.25) = 3 pages, and 0 items still give 1 page. Page
            // -1 becomes 3, and page 7 is clamped to 3.
            var totalPages = Math.Max((int)Math.Ceiling((double)totalItemCount / pageSize), 1);
            if (pageNumber == -1) pageNumber = totalPages;
            pageNumber = Math.Clamp(pageNumber, 1, totalPages);

            return new PaginatedResult<Product>
            {
                Items = await _productRepository.GetPaginatedAsync(pageNumber, pageSize, search, filter, includes),
                TotalPages = totalPages,
                CurrentPage = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItemCount
            };
        }
    }
}
