/*
 * Maps one entry in a template's screen list and links it to a TerminalScreen;
 * TerminalTemplateConfiguration sets up the template side of the link.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Shared.Data.Configurations;
internal class TerminalTemplateScreenConfiguration : BaseEntityConfiguration<TerminalTemplateScreen>
{
    public override void Configure(EntityTypeBuilder<TerminalTemplateScreen> builder)
    {
        base.Configure(builder);
        builder.HasOne<TerminalScreen>(c => c.TerminalScreen).WithMany().HasForeignKey(c => c.TerminalScreenId);
    }
}
