/*
 * One dated stock movement of a product at a location, linked to a document, with an optional
 * handling unit and lot. It carries the quantity in its own and base units, plus direction,
 * status, and balance, available and total figures.
 */
using Data.Entities.Enums;
using Shared.Data.Entities;

namespace Shared.Data.Models
{
    public class StockMovement
    {
        public required DateTime Date { get; set; }
        public Guid DocumentId { get; set; }
        public Document Document { get; set; }
        public required Product Product { get; set; }
        public required ProductPackaging ProductPackaging { get; set; }
        public required Location Location { get; set; }
        public required UOM UOM { get; set; }
        public HandlingUnit? HandlingUnit { get; set; }
        public Lot? Lot { get; set; }
        /// <summary>
        /// Type is free text that defaults to empty rather than null.
        /// </summary>
        public string Type { get; set; } = string.Empty;
        public double Quantity { get; set; }
        public double UOMFactor { get; set; }
        public UOM BaseUOM { get; set; }
        public double BaseQuantity { get; set; }
        public double Balance { get; set; }

        public StockStatus Status { get; set; }
        public required StockMovementDirection Direction { get; set; }
        public double Available { get; set; }
        public double Total { get; set; }
    }
}
