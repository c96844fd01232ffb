/*
 * Maps Country with the base rules; its key line restates the Id key that the base already sets.
 */
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

class CountryConfiguration : BaseEntityConfiguration<Country>
{
    public override void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<Country> builder)
    {
        base.Configure(builder);
        builder.HasKey(x => x.Id);

    }
}
