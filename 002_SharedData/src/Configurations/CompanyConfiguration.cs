/*
 * Maps Company with the base rules and maps it explicitly to a table named Company.
 */
using Microsoft.EntityFrameworkCore;

using Shared.Data.Entities;

namespace Shared.Data.Configurations;

class CompanyConfiguration : BaseEntityConfiguration<Company>
{
    public override void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<Company> builder)
    {
        base.Configure(builder);
        builder.ToTable("Company");
    }
}
