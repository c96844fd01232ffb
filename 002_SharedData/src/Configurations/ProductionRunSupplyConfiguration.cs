/*
 * Maps ProductionRunSupply, one egg supply feeding a production run. Its two enum properties are
 * stored as lowercase text instead of numbers. Its links to production system, pavillion, supplier
 * and lot all use NoAction, so those rows can't be deleted while a supply refers to them.
 */
using System;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;
using Shared.Data.Enums;

namespace Shared.Data.Configurations
{
    internal class ProductionRunSupplyConfiguration : BaseEntityConfiguration<ProductionRunSupply>
    {
        public override void Configure(EntityTypeBuilder<ProductionRunSupply> builder)
        {
            base.Configure(builder);

            // On write the enum name is lowercased, so a member AbCd is stored as "abcd"; on read,
            // Enum.Parse with ignoreCase true turns "abcd" back into AbCd. Text that matches no
            // member makes Enum.Parse throw when the row is loaded.
            builder.Property(e => e.EggSourceTypeCode)
                .HasConversion(
                    v => v.ToString().ToLowerInvariant(),
                    v => (EggSourceTypeCode)Enum.Parse(typeof(EggSourceTypeCode), v, true)
                );

            // Same round trip as EggSourceTypeCode, applied to InfeedTypeCode.
            builder.Property(e => e.InfeedTypeCode)
                .HasConversion(
                    v => v.ToString().ToLowerInvariant(),
                    v => (InfeedTypeCode)Enum.Parse(typeof(InfeedTypeCode), v, true)
                );

            // Only the run and status keys are non-nullable here; the four foreign keys below are
            // left to their property types.
            builder.Property(e => e.ProductionRunId).IsRequired();
            builder.Property(e => e.ProductionRunSupplyStatusId).IsRequired();

            builder.HasOne(e => e.EggProductionSystem)
                .WithMany()
                .HasForeignKey(e => e.EggProductionSystemId)
                .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            builder.HasOne(e => e.Pavillion)
                .WithMany()
                .HasForeignKey(e => e.PavillionId)
                .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            builder.HasOne(e => e.Supplier)
                .WithMany()
                .HasForeignKey(e => e.SupplierId)
                .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            builder.HasOne(e => e.Lot)
                .WithMany()
                .HasForeignKey(e => e.LotId)
                .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);
        }
    }
}
