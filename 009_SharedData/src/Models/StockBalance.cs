/*
 * Forecasted adds incoming and in-transit stock to on hand and subtracts outgoing: 10+5+2-3 gives
 * 14.
 */
using Shared.Data.Entities;

namespace Shared.Data.Models
{
    public class StockBalance
    {
        public double OnHand { get; set; }
        public double Incoming { get; set; }
        public double InTransit { get; set; }
        public double Outgoing { get; set; }
        public double Forecasted => OnHand + Incoming + InTransit - Outgoing;
    }
}
