/*
 * Display record of a product in production, holding its BOM, quantity, start date and state, plus
 * lanes and zones shown as joined text.
 */
using Shared.Data.Entities;
using System;
using System.Collections.Generic;

namespace Shared.Client.Wpf.Models
{
    public class ProductionProductModel
    {
        public int TelvorixId { get; set; }
        public DateTime StartDate { get; set; }
        public required Product Product { get; set; }
        public required BOM BOM { get; set; }
        public double Quantity { get; set; }
        public required List<string> Lanes { get; set; }
        public required List<string> Zones { get; set; }
        public required ProductionState ProductionState { get; set; }
        /// <summary>
        /// Recomputed on every read from the current list; lanes "A" and "B" give "A, B".
        /// </summary>
        public string LaneString => string.Join(", ", Lanes);
        public string ZoneString => string.Join(", ", Zones);
    }
}
