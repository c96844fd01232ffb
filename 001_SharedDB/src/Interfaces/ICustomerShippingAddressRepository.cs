/*
 * Repository for customer shipping addresses, adding a list lookup by customer id.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	public interface ICustomerShippingAddressRepository : IBaseEntityRepository<CustomerShippingAddress>
	{
		Task<List<CustomerShippingAddress>> GetByCustomerIdAsync(Guid customerId, string[]? includes = null);
	}
}
