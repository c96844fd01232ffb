/*
 * Splits pack-spec materials into per-level rows. Materials are grouped by pack and level number,
 * one level row is inserted per group, and then each material is pointed at its level. A private
 * context runs on the caller's connection, with the provider picked from the provider name. It
 * joins the caller's current transaction when there is one and otherwise opens its own. Levels are
 * saved before materials are updated, and only a self-opened transaction is committed or rolled
 * back here.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;

namespace Shared.Data.Shame;

/// <summary>
///     Execução de migração que não foi possível aplicar no migrations.
///     Usando esse código deve ser substituido via SQL.
///     >>>>>>>>>>>>>>>NÃO USE PARA OUTROS CENÁRIOS<<<<<<<<<<<<<<<<<<<<<<<
///     MIGRACAO DEVE ESTAR DENTRO DE <see cref="DatabaseFacade.BeginTransaction()"/>
/// </summary>
public class ShameMigrate
{
    /// <summary>
    /// Separate context bound to the caller's connection, so its statements run in the caller's
    /// session.
    /// </summary>
    private readonly MigrationDbContext _dbContext;

    private readonly DbTransaction? _callerTransaction;

    public ShameMigrate(DatabaseFacade database)
    {
        var provider = database.ProviderName;
        var connection = database.GetDbConnection();
        _dbContext = new MigrationDbContext(connection, provider!);
        // This is read only once, so the caller must begin its transaction before constructing
        // this object; when it is null, Migrate opens and owns a transaction itself.
        _callerTransaction = database.CurrentTransaction?.GetDbTransaction();
    }

    public void Migrate()
    {
        // When a caller transaction is joined, commit and rollback stay with the caller.
        var ownsTransaction = _callerTransaction == null;
        using var transaction = ownsTransaction
            ? _dbContext.Database.BeginTransaction()
            : _dbContext.Database.UseTransaction(_callerTransaction)!;
        try
        {
            // 1. Criar níveis únicos base em PackSpecLevel
            var packSpecs = _dbContext.PackSpecMaterials
                .Where(p => p.PackSpecId != null)
                .GroupBy(p => new { p.PackSpecId, p.LevelNumber })
                .ToList();

            // Maps each pack and level pair to its new level id. Grouping makes the keys unique,
            // so Add never sees a duplicate. For example, materials of pack P at levels 1, 1 and 2
            // give two groups and two new level ids.
            var levelMap = new Dictionary<(Guid, int), Guid>();
            // Every level inserted in one run gets the same CreatedAt and UpdatedAt.
            var now = DateTime.UtcNow;

            foreach (var group in packSpecs)
            {
                // This cannot be null because the query filtered out materials without a
                // PackSpecId.
                var packSpecId = group.Key.PackSpecId!.Value;
                var levelNumber = group.Key.LevelNumber;
                var newLevelId = Guid.NewGuid();

                levelMap.Add((packSpecId, levelNumber), newLevelId);

                _dbContext.PackSpecLevels.Add(new PackSpecLevel
                {
                    Id = newLevelId,
                    PackSpecId = packSpecId,
                    LevelNumber = levelNumber,
                    CreatedAt = now,
                    UpdatedAt = now
                });
            }

            // Level rows are written before any material refers to them.
            _dbContext.SaveChanges();

            // 2. Atualizar PackSpecMaterials com os novos RefLevelId
            foreach (var group in packSpecs)
            {
                var packSpecId = group.Key.PackSpecId!.Value;
                var levelNumber = group.Key.LevelNumber;
                // Reuses the id created for this pair in the first pass, so all materials in the
                // group share one level and no second query runs.
                var newLevelId = levelMap[(packSpecId, levelNumber)];

                foreach (var material in group)
                {
                    material.PackSpecLevelId = newLevelId;
                }
            }

            // Persists the reassigned material ids through change tracking of the entities loaded
            // by the grouped query.
            _dbContext.SaveChanges();

            if (ownsTransaction)
            {
                transaction.Commit();
            }
        }
        catch
        {
            // When the transaction is owned here, undoes both the level inserts and the material
            // updates before rethrowing the original error.
            if (ownsTransaction)
            {
                transaction.Rollback();
            }
            throw;
        }
    }

    private class MigrationDbContext(DbConnection connection, string provider) : DbContext
    {
        private readonly DbConnection _connection = connection;
        private readonly string _provider = provider;

        public DbSet<PackSpecMaterial> PackSpecMaterials => Set<PackSpecMaterial>();
        public DbSet<PackSpecLevel> PackSpecLevels => Set<PackSpecLevel>();

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // The provider is matched by a substring of its name. OnConfiguring runs when the
            // context is first used, so an unsupported provider throws inside Migrate, not in the
            // constructor.
            if (_provider.Contains("SqlServer", StringComparison.OrdinalIgnoreCase))
            {
                optionsBuilder.UseSqlServer(_connection);
            }
            else if (_provider.Contains("Sqlite", StringComparison.OrdinalIgnoreCase))
            {
                optionsBuilder.UseSqlite(_connection);
            }
            else
            {
                throw new NotSupportedException("Unsupported provider: " + _provider);
            }
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Binds the private classes to the existing tables, and their properties map to
            // columns by convention.
            modelBuilder.Entity<PackSpecMaterial>().ToTable("PackSpecMaterials");
            modelBuilder.Entity<PackSpecLevel>().ToTable("PackSpecLevels");
        }
    }

    // classes auxiliares para migração
    private class PackSpecMaterial
    {
        public Guid? Id { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public Guid? UpdatedByUserId { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public bool IsDeleted { get; set; }
        public Guid? PackSpecId { get; set; }
        public Guid? PackSpecLevelId { get; set; }
        public int LevelNumber { get; set; }
        public Guid? ProductId { get; set; }
        public double Quantity { get; set; }
        public double QuantityPerLayer { get; set; }
        public Guid? UOMId { get; set; }
        public Guid? SeparatorProductId { get; set; }
        public double SeparatorQuantityPerLayer { get; set; }
        public Guid? SeparatorUOMId { get; set; }
    }

    private class PackSpecLevel
    {
        public Guid? Id { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public Guid? UpdatedByUserId { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Non-nullable, unlike in PackSpecMaterial, because each level is created for a known
        /// pack.
        /// </summary>
        public Guid PackSpecId { get; set; }
        public int LevelNumber { get; set; }
    }
}
