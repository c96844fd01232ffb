/*
 * Maps Product to the Products table, makes its type, unit, activity status and stock tracking
 * type required, and wires its lookups and child collections. Every relationship uses NoAction, so
 * deleting a product, or a lookup row a product still uses, is refused by the database instead of
 * cascading.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class ProductConfiguration : BaseEntityConfiguration<Product>
{
    public override void Configure(EntityTypeBuilder<Product> builder)
    {
        base.Configure(builder);

        // Pins the table name, so it does not depend on naming convention.
        builder.ToTable("Products");

        builder.Property(p => p.ProductTypeId).IsRequired();
        builder.Property(p => p.UOMId).IsRequired();
        builder.Property(p => p.ActivityStatusId).IsRequired();
        builder.Property(p => p.StockTrackingTypeId).IsRequired();

        // BOMs and ProductEggSizeMappings use WithOne() without a navigation, so those child rows
        // hold ProductId but cannot navigate back to the product.
        builder.HasMany(p => p.BOMs)
            .WithOne()
            .HasForeignKey(p => p.ProductId)
            .OnDelete(DeleteBehavior.NoAction);

        // Category, EggGrade, EggProductionSystem and EggSize expose Products collections as
        // inverses, making these two-way links; CategoryId and the egg keys are not marked
        // required here.
        builder.HasOne(p => p.Category)
            .WithMany(p => p.Products)
            .HasForeignKey(p => p.CategoryId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(p => p.ProductType)
            .WithMany()
            .HasForeignKey(p => p.ProductTypeId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(p => p.EggGrade)
            .WithMany(p => p.Products)
            .HasForeignKey(p => p.EggGradeId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(p => p.EggProductionSystem)
            .WithMany(p => p.Products)
            .HasForeignKey(p => p.EggProductionSystemId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(p => p.EggSize)
            .WithMany(p => p.Products)
            .HasForeignKey(p => p.EggSizeId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(p => p.EggDefect)
            .WithMany()
            .HasForeignKey(p => p.EggDefectId)
            .OnDelete(DeleteBehavior.NoAction);

        // Suppliers, handling unit mappings, pack spec links, packagings and grader mappings all
        // navigate back through their Product property and join on ProductId.
        builder.HasMany(p => p.ProductSuppliers)
            .WithOne(ps => ps.Product)
            .HasForeignKey(p => p.ProductId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasMany(p => p.ProductEggSizeMappings)
            .WithOne()
            .HasForeignKey(p => p.ProductId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasMany(p => p.ProductHandlingUnitTypeMappings)
            .WithOne(phutm => phutm.Product)
            .HasForeignKey(p => p.ProductId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(p => p.ActivityStatus)
            .WithMany()
            .HasForeignKey(p => p.ActivityStatusId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(p => p.StockTrackingType)
            .WithMany()
            .HasForeignKey(p => p.StockTrackingTypeId)
            .OnDelete(DeleteBehavior.NoAction);

        // Because PackSpecProduct's query filter checks Product.IsDeleted, marking a product
        // deleted hides its pack spec links from ordinary queries.
        builder.HasMany(p => p.PackSpecProducts)
            .WithOne(psp => psp.Product)
            .HasForeignKey(psp => psp.ProductId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasMany(p => p.ProductPackagings)
            .WithOne(psp => psp.Product)
            .HasForeignKey(psp => psp.ProductId)
            .OnDelete(DeleteBehavior.NoAction);
        
         builder.HasMany(p => p.EggGraderProductMappings)
            .WithOne(egpm => egpm.Product)
            .HasForeignKey(egpm => egpm.ProductId)
            .OnDelete(DeleteBehavior.NoAction);
    }
}
