/*
 * Maps a state record that ties a terminal to a screen. Both keys are required, and neither
 * Terminal nor TerminalScreen gets a collection leading back to these rows.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Shared.Data.Configurations;
internal class TerminalStateConfiguration : BaseEntityConfiguration<TerminalState>
{
    public override void Configure(EntityTypeBuilder<TerminalState> builder)
    {
        base.Configure(builder);
        builder.Property(e => e.TerminalId).IsRequired();
        builder.Property(e => e.TerminalScreenId).IsRequired();

        builder.HasOne<Terminal>(c => c.Terminal).WithMany().HasForeignKey(c => c.TerminalId);
        builder.HasOne<TerminalScreen>(c => c.TerminalScreen).WithMany().HasForeignKey(c => c.TerminalScreenId);
    }
}
