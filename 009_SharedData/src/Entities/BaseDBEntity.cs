namespace Shared.Data.Entities;

/// <summary>
/// Base of every stored entity: the key, the audit timestamps (stamped by
/// TimestampsSaveChangesInterceptor), the soft-delete flag and the users who created and last
/// changed the row.
/// </summary>
public abstract class BaseDBEntity : BaseEntity
{
    public Guid? Id { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime UpdatedAt { get; set; }
    public bool IsDeleted { get; set; }
    public Guid? CreatedByUserId { get; set; }
    public Guid? UpdatedByUserId { get; set; }
}
