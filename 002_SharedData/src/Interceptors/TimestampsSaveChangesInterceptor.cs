/*
 * Stamps UTC creation and update times on tracked entities derived from BaseDBEntity just before
 * EF Core writes them, when the save goes through the asynchronous path. The interceptor walks the
 * change tracker for added and modified entries, sets CreatedAt and UpdatedAt on new rows and only
 * UpdatedAt on changed rows, then hands control back to the base implementation so the save goes
 * ahead with the original result.
 */
using Microsoft.EntityFrameworkCore.Diagnostics;
using Shared.Data.Entities;

namespace Shared.Data.Interceptors
{
    public class TimestampsSaveChangesInterceptor : SaveChangesInterceptor
    {
        public override InterceptionResult<int> SavingChanges(
            DbContextEventData eventData,
            InterceptionResult<int> result)
        {
            return result;
        }

        public override ValueTask<InterceptionResult<int>> SavingChangesAsync(
            DbContextEventData eventData,
            InterceptionResult<int> result,
            CancellationToken cancellationToken = default)
        {
            var context = eventData.Context;
            // Without a context there is no change tracker to inspect, so the save continues with
            // no timestamps touched.
            if (context == null)
                return base.SavingChangesAsync(eventData, result, cancellationToken);

            // Processa as entidades que terão alterações no banco de dados
            foreach (var entry in context.ChangeTracker.Entries()
                .Where(e => e.State == Microsoft.EntityFrameworkCore.EntityState.Added ||
                           e.State == Microsoft.EntityFrameworkCore.EntityState.Modified))
            {
                // Entries whose entity does not derive from BaseDBEntity are passed over
                // unchanged.
                if (entry.Entity is BaseDBEntity entity)
                {
                    // Se a entidade está sendo adicionada, inicializa as propriedades de timestamps
                    if (entry.State == Microsoft.EntityFrameworkCore.EntityState.Added)
                    {
                        entity.CreatedAt = DateTime.UtcNow;
                        entity.UpdatedAt = DateTime.UtcNow;
                    }
                    // Se a entidade está sendo atualizada, atualiza apenas updated_at
                    else if (entry.State == Microsoft.EntityFrameworkCore.EntityState.Modified)
                    {
                        entity.UpdatedAt = DateTime.UtcNow;
                    }
                }
            }

            return base.SavingChangesAsync(eventData, result, cancellationToken);
        }
    }
}
