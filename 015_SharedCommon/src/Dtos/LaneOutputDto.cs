/*
 * Carries everything that describes one lane's output: packing center, product, quantity, egg
 * grade and size, lot, packing and best-before dates, and GTIN. Every property is required, so
 * object initializers must set all of them.
 */
namespace Shared.Common.Dtos;

public class LaneOutputDto
{
    public required int Lane { get; set; }
    public required string PackingCenterCode { get; set; }
    public required string PackingCenterName { get; set; }
    public required string ProductName { get; set; }
    public required double Quantity { get; set; }
    public required string EggGrade { get; set; }
    public required string EggSize {  get; set; }
    public required string EggSizeDescription { get; set; }
    public required string LotCode { get; set; }
    public required DateTime PackingDate { get; set; }
    public required DateTime BestBeforeDate { get; set; }
    public required string GTIN { get; set; }

  
}
