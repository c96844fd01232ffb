/*
 * One stock row that ties a document, product, packaging, location, handling unit, lot and status
 * to a quantity. The quantity is given in its own unit and in a base unit, with a conversion
 * factor.
 */
using Data.Entities.Enums;
using Shared.Data.Entities;

namespace Shared.Data.Models
{
    public class RawStockLevel
    {
        public Guid DocumentId { get; set; }
        public required Product Product { get; set; }
        public required ProductPackaging ProductPackaging { get; set; }
        public required Location Location { get; set; }
        public required HandlingUnit HandlingUnit { get; set; }
        public required Lot Lot { get; set; }
        public required UOM UOM { get; set; }
        public required StockStatus Status { get; set; }
        public double Quantity { get; set; }
        public double UOMFactor { get; set; }
        public required UOM BaseUOM { get; set; }
        public double BaseQuantity { get; set; }
        /// <summary>
        /// Joins the location name, then the lot code and handling unit label when set, with " - ".
        /// For example, location A, lot L1 and no unit give "A - L1". A null Location throws.
        /// </summary>
        public string Name
        {
            get
            {
                List<string> components = new List<string>();
                components.Add(Location!.Name);
                if (Lot != null)
                    components.Add(Lot.Code);
                if (HandlingUnit != null)
                    components.Add(HandlingUnit.LabelCode);
                return string.Join(" - ", components);
            }
        }
    }
}
