/*
 * Holds two required Product lists: products and packaging materials.
 */
using Shared.Data.Entities;

namespace Data.Entities.Models
{
    public class HandlingUnitContent
    {
        public required List<Product> Products { get; set; }
        public required List<Product> PackagingMaterials { get; set; }
    }
}
