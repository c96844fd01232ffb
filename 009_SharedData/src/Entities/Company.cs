using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    /// <summary>
    /// The company that runs the system; one row, keyed Guid.Empty (table "Company").
    /// </summary>
    public class Company : BaseDBEntity
    {
        public string Name { get; set; } = string.Empty;
        public string VatNumber { get; set; } = string.Empty;
        public string Address { get; set; } = string.Empty;
        public string City { get; set; } = string.Empty;
        public string PostalCode { get; set; } = string.Empty;
        public Guid? CountryId { get; set; }
        public Country Country { get; set; }
    }
}
