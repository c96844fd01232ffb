namespace Shared.Data.Entities;

/// <summary>
/// BOM is a list of materials or components that go into a product
/// It is used to define the composition of a product and is used in the production process
/// </summary>
public class BOM : BaseDBEntity
{
    public string Name { get; set; } = string.Empty;
    public int BaseQuantity { get; set; }
    public int FreshEggQuantity { get; set; }
    public Guid? ActivityStatusId { get; set; }
    public Guid ProductId { get; set; }
    /// <summary>
    /// Both ActivityStatus and ActivityStatusId may be null.
    /// </summary>
    public ActivityStatus? ActivityStatus { get; set; } = null!;
    /// <summary>
    /// Lines may be null, so check before iterating.
    /// </summary>
    public List<BOMLine>? Lines { get; set; }
}
