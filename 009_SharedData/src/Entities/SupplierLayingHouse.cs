/*
 * One laying house of a supplier, known by the egg producer code it carries.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class SupplierLayingHouse : BaseDBEntity
    {
        public Guid? SupplierId { get; set; }
        public string EggProducerCode { get; set; } = string.Empty;
        public Supplier Supplier { get; set; }
    }
}
