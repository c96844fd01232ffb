/*
 * Holds the fields printed on a packaging label and builds the two GS1 barcode strings from them.
 * Empty supplies a filler instance with blank strings, zero quantity and minimum dates.
 */
namespace Shared.Common.Dtos
{
    public class PackagingLabelDto
    {
        public required string ProductName { get; set; }
        public required string PackingCenterCode { get; set; }
        public required string PackingCenterName { get; set; }
        public required string EggGradeCode { get; set; }
        public required string SizesCode { get; set; }
        public required string SizesDescription { get; set; }
        public required DateTime PackingDate { get; set; }
        public required DateTime BestBeforeDate { get; set; }
        public required string LotNumber { get; set; }
        public required double Quantity { get; set; }
        public required string Gtin { get; set; }

        /// <summary>
        /// Joins the GS1 application identifiers (01) GTIN, (15) best-before as yyMMdd and (30)
        /// quantity padded to eight digits. A Quantity of 24 gives 00000024, and the format rounds
        /// fractions, so 12.6 gives 00000013.
        /// </summary>
        public string Gs1Barcode1 => $"(01){Gtin}(15){BestBeforeDate:yyMMdd}(30){Quantity:00000000}";
        /// <summary>
        /// The (10) identifier carries the lot number as is, without padding.
        /// </summary>
        public string Gs1Barcode2 => $"(10){LotNumber}";

        /// <summary>
        /// Because every member is required, this is the way to get an instance with all fields set
        /// to neutral values.
        /// </summary>
        public static PackagingLabelDto Empty()
        {
            return new PackagingLabelDto()
            {
                ProductName = string.Empty,
                PackingCenterCode = string.Empty,
                PackingCenterName = string.Empty,
                EggGradeCode = string.Empty,
                SizesCode = string.Empty,
                SizesDescription = string.Empty,
                PackingDate = DateTime.MinValue,
                BestBeforeDate = DateTime.MinValue,
                LotNumber = string.Empty,
                Quantity = 0.0,
                Gtin = string.Empty
            };
        }
    }
}
