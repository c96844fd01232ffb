/*
 * The stock position of a product at a location, handling unit and lot, with an optional packing
 * center. It gives on-hand and available quantities in its own unit and in a base unit.
 */
using Shared.Data.Entities;

namespace Shared.Data.Models
{
    public class StockLevel
    {
        public Location? PackingCenter { get; set; }
        public required Product Product { get; set; }
        public required ProductPackaging ProductPackaging { get; set; }
        public required Location Location { get; set; }
        public required HandlingUnit HandlingUnit { get; set; }
        public required Lot Lot { get; set; }
        public required UOM UOM { get; set; }
        public required double Quantity { get; set; }
        public required double Available { get; set; }
        public required UOM BaseUOM { get; set; }
        public required double BaseQuantity { get; set; }
        public required double BaseAvailable { get; set; }
        public required double UOMFactor { get; set; }
        /// <summary>
        /// Built from the location name, then the lot code and handling unit label where they are
        /// non-null, joined by " - ". A null Location throws on the first step.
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
