/*
 * One numbered line of a BOM, giving a product, its quantity as a double and a unit. Every foreign
 * key is nullable.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.Data.Entities
{
    public class BOMLine : BaseDBEntity
    {
        public Guid? BOMId { get; set; }
        public int LineNumber { get; set; }
        public Guid? ProductId { get; set; }
        public double ProductQuantity { get; set; }
        public Guid? UOMId { get; set; }
        public Product? Product { get; set; }
        public UOM? UOM { get; set; }
    }
}
