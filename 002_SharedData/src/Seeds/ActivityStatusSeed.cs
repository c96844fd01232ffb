/*
 * Registers the two fixed ActivityStatus rows, active and inactive, as model seed data, so
 * migrations insert them with constant ids and codes.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Shared.Data.Seeds;

internal class ActivityStatusSeed
{
    public static void Seed(ModelBuilder modelBuilder)
    {
        var migration = modelBuilder.Entity<ActivityStatus>();
        // Seed rows need explicit keys; the Id constants let migrations match these rows across
        // model changes.
        migration.HasData(new ActivityStatus[]
        {
            new ActivityStatus
            {
                Id = ActivityStatus.ActiveId,
                Code = ActivityStatus.ActiveCode,
                Description = "Ativo"
            },
            new ActivityStatus
            {
                Id = ActivityStatus.InactiveId,
                Code = ActivityStatus.InactiveCode,
                Description = "Inativo"
            }
        });
    }
}
