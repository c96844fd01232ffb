/*
 * Registers fixed rows for two terminal templates and, for each one, the ordered screens it shows.
 * It uses EF Core HasData, so migrations insert these rows with exactly these keys. The template
 * rows come first. The screen links point back to them by copying the template Id, so changing a
 * template Id means changing every link that copies it.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;

namespace Shared.Data.Seeds
{
    public class TerminalTemplateSeed
    {
        /// <summary>
        /// HasData only records these rows in the model. A migration later compares them by primary
        /// key and emits inserts, updates or deletes, so editing any value here changes the next
        /// migration.
        /// </summary>
        public static void Seed(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<TerminalTemplate>().HasData(
                new TerminalTemplate
                {
                    Id = Guid.Parse("5E944651-7F4D-4056-90C0-8C169785D647"),
                    Name = "Casa de Ovos"
                },
                new TerminalTemplate
                {
                    Id = Guid.Parse("62C19C32-2549-4B68-86D2-91D15893DD24"),
                    Name = "Receção"
                }
            );

            modelBuilder.Entity<TerminalTemplateScreen>().HasData(
                // Casa de Ovos - Painel, Envelhecimento
                new TerminalTemplateScreen
                {
                    Id = Guid.Parse("F72805AF-3FDC-4916-9C6E-567B8519F903"),
                    TerminalTemplateId = Guid.Parse("5E944651-7F4D-4056-90C0-8C169785D647"),
                    TerminalScreenId = Guid.Parse("60FDC67F-8EA9-417C-B0AD-1869F18E2247"),
                    SortOrder = 0
                },
                new TerminalTemplateScreen
                {
                    Id = Guid.Parse("402234E3-91FD-4EB7-AD95-29106230E5D0"),
                    TerminalTemplateId = Guid.Parse("5E944651-7F4D-4056-90C0-8C169785D647"),
                    TerminalScreenId = Guid.Parse("8D83AAC4-8D31-4746-B698-82B6DD770813"),
                    SortOrder = 1
                },

                // Receção - Entregadores e Receção          
                new TerminalTemplateScreen
                {
                    Id = Guid.Parse("82E95E51-AAF7-400F-93B2-5A6ACCED1902"),
                    TerminalTemplateId = Guid.Parse("62C19C32-2549-4B68-86D2-91D15893DD24"),
                    TerminalScreenId = Guid.Parse("0B18C620-E3F0-4E1A-B309-42EF9F3D77A1"),
                    SortOrder = 0
                },
                new TerminalTemplateScreen
                {
                    Id = Guid.Parse("0CBFE9E6-7184-41AC-8D09-FA74CB08B150"),
                    TerminalTemplateId = Guid.Parse("62C19C32-2549-4B68-86D2-91D15893DD24"),
                    TerminalScreenId = Guid.Parse("17D7343B-9D23-4E6E-B00E-E05EAA99549C"),
                    SortOrder = 1
                }
            );
        }
    }
}
