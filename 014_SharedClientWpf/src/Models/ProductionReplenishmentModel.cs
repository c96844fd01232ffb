/*
 * Product with quantity and stock figures, all required when the object is created.
 */
using Shared.Data.Entities;

namespace Shared.Client.Wpf.Models
{
    public class ProductionReplenishmentModel
    {
        public required Product Product { get; set; }
        public required double Quantity { get; set; }
        public required double Stock { get; set; }
    }
}
