/*
 * A supplier with code, VAT number, CAE, address and contact fields, an active flag and whether it
 * supplies eggs, plus its country. SupplierLayingHouses holds the producer codes of its laying
 * houses and SupplierProductTypes the product types it is linked to. The string fields start empty
 * and the lists start null.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class Supplier : BaseDBEntity
    {
        public string Code { get; set; } = string.Empty;
        public string VatNumber { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string CAE { get; set; } = string.Empty;
        public string Address { get; set; } = string.Empty;
        public string City { get; set; } = string.Empty;
        public string PostalCode { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string Phone { get; set; } = string.Empty;
        public string Mobile { get; set; } = string.Empty;
        public bool Active { get; set; }
        public bool SuppliesEggs { get; set; }
        public Guid? CountryId { get; set; }
        public Country Country { get; set; }
        public List<SupplierLayingHouse> SupplierLayingHouses { get; set; }
        public List<SupplierProductType> SupplierProductTypes { get; set; }
    }
}
