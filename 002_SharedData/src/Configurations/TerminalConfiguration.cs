/*
 * Maps Terminal, which has the most links here: the location it sits in, separate component and
 * finished-product locations, a series, an egg grader, a template, a type, its printers, and two
 * other terminals used for printing documents and labels.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Shared.Data.Configurations;
internal class TerminalConfiguration : BaseEntityConfiguration<Terminal>
{
    public override void Configure(EntityTypeBuilder<Terminal> builder)
    {
        base.Configure(builder);
        builder.Property(e => e.Code).IsRequired().HasMaxLength(4);
        builder.Property(e => e.TerminalTypeId).IsRequired();
        // Only this Location link is paired with Location.Terminals. The two Location links below
        // use WithMany() with no navigation, so each stays a separate relationship with its own
        // foreign key.
        builder.HasOne<Location>(c => c.Location).WithMany(c => c.Terminals).HasForeignKey(c => c.LocationId);
        builder.HasOne<Series>(c => c.Series).WithMany().HasForeignKey(c => c.SeriesId);
        builder.HasOne<EggGrader>(c => c.EggGrader).WithMany().HasForeignKey(c => c.EggGraderId);
        builder.HasOne<Location>(c => c.ComponentLocation).WithMany().HasForeignKey(c => c.ComponentLocationId);
        builder.HasOne<Location>(c => c.FinishedProductLocation).WithMany().HasForeignKey(c => c.FinishedProductLocationId);
        builder.HasOne<TerminalTemplate>(c => c.TerminalTemplate).WithMany().HasForeignKey(c => c.TerminalTemplateId);
        builder.HasOne<TerminalType>(c => c.TerminalType).WithMany().HasForeignKey(c => c.TerminalTypeId);

        // Printers belong to their terminal and are deleted with it.
        builder.HasMany(c => c.TerminalPrinters).WithOne(c => c.Terminal).HasForeignKey(c => c.TerminalId).OnDelete(DeleteBehavior.Cascade);
        builder.HasOne<Terminal>(c => c.DocumentPrinterTerminal).WithMany().HasForeignKey(c => c.DocumentPrinterTerminalId);
        builder.HasOne<Terminal>(c => c.LabelPrinterTerminal).WithMany().HasForeignKey(c => c.LabelPrinterTerminalId);
    }
}
