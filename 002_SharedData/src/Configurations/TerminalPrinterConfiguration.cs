/*
 * Maps a printer attached to a terminal: Name and TerminalId are required, while
 * TerminalConfiguration sets the relationship and its cascade delete.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Shared.Data.Configurations;
internal class TerminalPrinterConfiguration : BaseEntityConfiguration<TerminalPrinter>
{
    public override void Configure(EntityTypeBuilder<TerminalPrinter> builder)
    {
        base.Configure(builder);
        builder.Property(tt => tt.Name).IsRequired();
        builder.Property(l => l.TerminalId).IsRequired();
    }
}
