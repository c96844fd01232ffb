/*
 * Registers ten document statuses as Entity Framework Core seed data on the model, so migrations
 * built from it insert these rows with fixed keys. Each row pairs a lowercase code with a
 * Portuguese display description.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;
using System;

namespace Shared.Data.Seeds;

internal static class DocumentStatusSeed
{
    /// <summary>
    /// Has an effect only while the model is being built, since HasData just records seed rows on
    /// the entity being configured.
    /// </summary>
    public static void Seed(ModelBuilder modelBuilder)
    {
        // HasData needs explicit keys, so the Ids are hard-coded. Changing one makes the next
        // migration delete the old row and insert a new one, which affects any rows that reference
        // it.
        modelBuilder.Entity<DocumentStatus>().HasData(
            new DocumentStatus { Id = Guid.Parse("5D435218-B277-40F2-9D4D-97FE58008188"), Code = "canceled", Description = "Cancelado" },
            new DocumentStatus { Id = Guid.Parse("4CA1E301-DA50-44D9-B332-CCB8CD654E92"), Code = "closed", Description = "Fechado" },
            new DocumentStatus { Id = Guid.Parse("8C23579A-FB30-40E4-96C7-151E05CB22A6"), Code = "draft", Description = "Rascunho" },
            new DocumentStatus { Id = Guid.Parse("05D014B8-CA90-4B98-8A24-EB972EEF0BBC"), Code = "finished", Description = "Finalizado" },
            new DocumentStatus { Id = Guid.Parse("479C4560-9487-4C6C-9ED2-CCD2D29018DC"), Code = "in_progress", Description = "Em Progresso" },
            new DocumentStatus { Id = Guid.Parse("178A7BDE-1FF8-40CA-AA2E-685412159003"), Code = "in_transit", Description = "Em Trânsito" },
            new DocumentStatus { Id = Guid.Parse("88024AF3-02EF-4FED-A2BB-ACED6D21D6A6"), Code = "open", Description = "Aberto" },
            new DocumentStatus { Id = Guid.Parse("4FB6C1F9-9181-40E3-A64D-DE9DC30DFDA2"), Code = "ready", Description = "Preparado" },
            new DocumentStatus { Id = Guid.Parse("00E19279-ED4F-48AA-A1FB-0788F65A3EAD"), Code = "quality_control", Description = "Controlo de Qualidade" },
            new DocumentStatus { Id = Guid.Parse("BA9ABDB2-F8FB-48B9-85D6-8DF26A3C8D24"), Code = "confirmed", Description = "Confirmado" }
        );
    }
}
