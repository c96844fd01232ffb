/*
 * Maps a terminal template and its list of screens. The screens have no navigation back to the
 * template, and deleting a template deletes its screen rows.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Shared.Data.Configurations;
internal class TerminalTemplateConfiguration : BaseEntityConfiguration<TerminalTemplate>
{
    public override void Configure(EntityTypeBuilder<TerminalTemplate> builder)
    {
        base.Configure(builder);
        builder.HasMany(c => c.TerminalTemplateScreens).WithOne().HasForeignKey(c => c.TerminalTemplateId)
                                                        .OnDelete(DeleteBehavior.Cascade); ;
    }
}
