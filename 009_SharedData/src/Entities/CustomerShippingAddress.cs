/*
 * A delivery address of a customer, tied to it by CustomerId, with its own country.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class CustomerShippingAddress : BaseDBEntity
    {
        /// <summary>
        /// Nullable key of the owning Customer, paired with the Customer navigation.
        /// </summary>
        public Guid? CustomerId { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Address { get; set; } = string.Empty;
        public string Address2 { get; set; } = string.Empty;
        public string City { get; set; } = string.Empty;
        public string PostalCode { get; set; } = string.Empty;
        /// <summary>
        /// Independent of the customer's own CountryId.
        /// </summary>
        public Guid? CountryId { get; set; }
        public Customer Customer { get; set; }
        public Country Country { get; set; }
    }
}
