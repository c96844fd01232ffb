/*
 * Shared base for each entity configuration here: an Id key, required CreatedAt and UpdatedAt,
 * indexes on UpdatedAt and IsDeleted, and a soft-delete filter.
 */
using System.Linq.Expressions;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using Shared.Data.Entities;

namespace Shared.Data.Configurations;

public abstract class BaseEntityConfiguration<T> : IEntityTypeConfiguration<T>
    where T : BaseDBEntity
{
    protected BaseEntityConfiguration() { }

    public virtual void Configure(EntityTypeBuilder<T> builder)
    {
        builder.HasKey(e => e.Id);
        builder.Property(e => e.CreatedAt).IsRequired();
        builder.HasIndex(e => e.UpdatedAt);
        builder.Property(e => e.UpdatedAt).IsRequired();
        builder.HasIndex(e => e.IsDeleted);

        // Every query on T then skips rows with IsDeleted true, unless the query calls
        // IgnoreQueryFilters.
        builder.HasQueryFilter(e => EF
            .Property<bool>(e, nameof(BaseDBEntity.IsDeleted)) == false);
    }
}
