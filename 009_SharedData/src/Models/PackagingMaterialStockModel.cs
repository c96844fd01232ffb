/*
 * Pairs a packaging product and unit with required and available quantities; only
 * AvailableQuantity can change after initialization.
 */
using Shared.Data.Entities;

namespace Shared.Data.Models
{
    public class PackagingMaterialStockModel
    {
        public required Product Product { get; init; }
        public required UOM UOM { get; init; }
        public required double RequiredQuantity { get; init; }
        public required double AvailableQuantity { get; set; }
        /// <summary>
        /// Available 10 against required 10 gives the first color string; 9 against 10 gives the
        /// second.
        /// </summary>
        public string Color => AvailableQuantity >= RequiredQuantity ? "#dcffdc" : "#ffcccc";
    }
}
