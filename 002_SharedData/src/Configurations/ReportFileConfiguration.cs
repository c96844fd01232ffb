/*
 * Maps ReportFile with the shared base entity configuration alone and adds no settings of its own.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class ReportFileConfiguration : BaseEntityConfiguration<ReportFile>
{
    public override void Configure(EntityTypeBuilder<ReportFile> builder)
    {
        base.Configure(builder);
    }
}
