/*
 * Sets search and name ordering for customer shipping addresses, and lists all addresses that
 * belong to one customer.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Shipping addresses of a customer, searchable by name, address and city.
    /// </summary>
    public class DBCustomerShippingAddressRepository : DBBaseEntityRepository<CustomerShippingAddress>, ICustomerShippingAddressRepository
    {
        public DBCustomerShippingAddressRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Name, c => c.Address, c => c.City];
            DefaultOrder = [new OrderCriterion<CustomerShippingAddress>(c => c.Name, SortDirection.Ascending)];
        }

        /// <summary>
        /// Filters on CustomerId only and applies no ordering. ToListAsync returns an empty list,
        /// not null, when the customer has no addresses or does not exist.
        /// </summary>
        public async Task<List<CustomerShippingAddress>> GetByCustomerIdAsync(Guid customerId, string[]? includes = null)
        {
            return await Query(includes).Where(c => c.CustomerId == customerId).ToListAsync();
        }
    }
}
