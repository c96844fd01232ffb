/*
 * Builds the full SQLite schema in one migration and seeds the lookup rows the program starts
 * from. Up creates the tables that reference nothing first, then each table after the tables it
 * points at. It then inserts seed rows, parents before the rows that name them, and adds the
 * indexes last. Down drops tables in reverse dependency order. Every table carries the same Id and
 * audit columns (CreatedAt, UpdatedAt, IsDeleted, CreatedByUserId, UpdatedByUserId), and every
 * unique index applies only to rows whose IsDeleted is 0.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // ActivityStatuses is a code and description lookup with no foreign keys of its own,
            // so it can be created before anything that refers to it; Products and BOMs point here
            // through a required ActivityStatusId. As in every table below, Guid and DateTime
            // columns map to TEXT and bool to INTEGER under the SQLite provider. The two audit
            // user ids are nullable, which lets the seed rows leave them empty.
            migrationBuilder.CreateTable(
                name: "ActivityStatuses",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // The Guid key is stored as TEXT. The seed rows further down supply their own
                    // fixed Guids instead of relying on the database to generate keys.
                    table.PrimaryKey("PK_ActivityStatuses", x => x.Id);
                });

            // Countries holds a display name and a two-letter Iso2 code. Company, Customers,
            // Suppliers, Locations and CustomerShippingAddresss all reference it through a
            // nullable CountryId, so any of those rows may leave the country unset. No unique
            // index is placed on Iso2, so the schema itself does not reject two rows with the same
            // code.
            migrationBuilder.CreateTable(
                name: "Countries",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Iso2 = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Countries", x => x.Id);
                });

            // DocumentStatuses holds the status codes a document can carry. Which statuses a given
            // document type uses, and in what order, is kept in DocumentTypeDocumentStatusMappings
            // rather than here. Documents require one of these rows as their current status, and
            // DocumentStatusChanges refer to them as old and new status.
            migrationBuilder.CreateTable(
                name: "DocumentStatuses",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentStatuses", x => x.Id);
                });

            // DocumentTypes adds an OperationTypeCode string and an AffectsStock flag to the code
            // and description. Documents.DocumentTypeId is required, so every document is tied to
            // one of these rows. The seed below sets AffectsStock false only for the supplier
            // requisition and the customer order types.
            migrationBuilder.CreateTable(
                name: "DocumentTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: false),
                    OperationTypeCode = table.Column<string>(type: "TEXT", nullable: false),
                    AffectsStock = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentTypes", x => x.Id);
                });

            // EggDefects is a code and name lookup; Products.EggDefectId points here optionally,
            // so a product carries at most one defect and usually none.
            migrationBuilder.CreateTable(
                name: "EggDefects",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EggDefects", x => x.Id);
                });

            // EggGraderTypes lists the kinds of grading machine. EggGraders.EggGraderTypeId is
            // required, so no grader row can be inserted until a type exists; the one seeded row
            // below provides it.
            migrationBuilder.CreateTable(
                name: "EggGraderTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EggGraderTypes", x => x.Id);
                });

            // EggGrades is a code and name lookup; Products.EggGradeId refers to it optionally,
            // and the seed adds grades A and B.
            migrationBuilder.CreateTable(
                name: "EggGrades",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EggGrades", x => x.Id);
                });

            // Unlike the other lookups, EggProductionSystems stores Code as an INTEGER instead of
            // text. The seed gives codes 0 to 3, the same range EggProducerCodeValidator accepts
            // for the first character of an egg producer code, so the digit and this column share
            // one scale.
            migrationBuilder.CreateTable(
                name: "EggProductionSystems",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<int>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EggProductionSystems", x => x.Id);
                });

            // EggSizes stores a weight band per size. MinWeight is required while MaxWeight is
            // nullable, which lets the largest size stay open at the top. In the seed, S covers 0
            // to 53, M 53 to 63, L 63 to 73, and XL starts at 73 with no maximum.
            migrationBuilder.CreateTable(
                name: "EggSizes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    MinWeight = table.Column<double>(type: "REAL", nullable: false),
                    MaxWeight = table.Column<double>(type: "REAL", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EggSizes", x => x.Id);
                });

            // HandlingUnitTypes lists kinds of handling unit with an Active flag. HandlingUnits
            // require a type, while PackSpecs refer to one optionally and
            // ProductHandlingUnitTypeMappings require one; the seed adds a single pallet type.
            migrationBuilder.CreateTable(
                name: "HandlingUnitTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Active = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_HandlingUnitTypes", x => x.Id);
                });

            // LocationTypes carries four flags: IsSystem, IsRoot, ProducesEggs and HasStock.
            // Locations.TypeId is required, so every location takes these flags from one row here.
            // In the seed all four types are system types, only building is a root type, only the
            // egg production site produces eggs and only the warehouse has stock.
            migrationBuilder.CreateTable(
                name: "LocationTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    IsSystem = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsRoot = table.Column<bool>(type: "INTEGER", nullable: false),
                    ProducesEggs = table.Column<bool>(type: "INTEGER", nullable: false),
                    HasStock = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_LocationTypes", x => x.Id);
                });

            // LotTypes is a code and name lookup; Lots.LotTypeId is required. The seed provides
            // production, hatchery and purchased lot types.
            migrationBuilder.CreateTable(
                name: "LotTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_LotTypes", x => x.Id);
                });

            // ProductCategories has only the Id and the audit columns, with no code or name.
            // Products.CategoryId is nullable, so a product need not belong to any category.
            migrationBuilder.CreateTable(
                name: "ProductCategories",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductCategories", x => x.Id);
                });

            // ProductionRunStatuses adds an IsActive flag to code and name.
            // ProductionRuns.ProductionRunStatusId is required, and the seed sets IsActive true on
            // every status, finished and canceled included.
            migrationBuilder.CreateTable(
                name: "ProductionRunStatuses",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    IsActive = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductionRunStatuses", x => x.Id);
                });

            // ProductionRunSupplyStatuses stores a Color string beside code and name.
            // ProductionRunSupplies require one of these rows, and that key cascades, so
            // physically deleting a status would also delete every supply row using it.
            migrationBuilder.CreateTable(
                name: "ProductionRunSupplyStatuses",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Color = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductionRunSupplyStatuses", x => x.Id);
                });

            // ProductionStates also stores a Color string per state. ProductionRunProducts require
            // a state through ProductionStateId, a key with no cascade, so a state in use cannot
            // be physically deleted.
            migrationBuilder.CreateTable(
                name: "ProductionStates",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Color = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductionStates", x => x.Id);
                });

            // ProductTypes carries an IsComponent flag; in the seed only consumable and packing
            // material are components. Products require a type, and SupplierProductTypes links
            // suppliers to the types they handle through a key that cascades.
            migrationBuilder.CreateTable(
                name: "ProductTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    IsComponent = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductTypes", x => x.Id);
                });

            // ReportFiles stores report content as a nullable BLOB with a name and a ReportTypeId.
            // ReportTypeId is TEXT and not a foreign key, so the schema does not check it against
            // any other table.
            migrationBuilder.CreateTable(
                name: "ReportFiles",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Content = table.Column<byte[]>(type: "BLOB", nullable: true),
                    ReportTypeId = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ReportFiles", x => x.Id);
                });

            // Series codes carry maxLength 3. SQLite does not enforce declared lengths on TEXT, so
            // the limit holds only where the application checks it. Documents, Lots and
            // HandlingUnits require a series; Terminals may name one optionally.
            migrationBuilder.CreateTable(
                name: "Series",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", maxLength: 3, nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Active = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Series", x => x.Id);
                });

            // StockTrackingTypes says how a product's stock is followed. Products require one, and
            // the seed offers tracking by lot, by quantity, or none.
            migrationBuilder.CreateTable(
                name: "StockTrackingTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_StockTrackingTypes", x => x.Id);
                });

            // TerminalScreens lists the screens a terminal can show, each with an IsActive flag.
            // TerminalTemplateScreens orders them into templates, and TerminalStates pairs
            // terminals with screens.
            migrationBuilder.CreateTable(
                name: "TerminalScreens",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    IsActive = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TerminalScreens", x => x.Id);
                });

            // TerminalTemplates is only a named group. Its screens and their order live in
            // TerminalTemplateScreens, which cascade from it, and Terminals may point at a
            // template through the nullable TerminalTemplateId.
            migrationBuilder.CreateTable(
                name: "TerminalTemplates",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TerminalTemplates", x => x.Id);
                });

            // TerminalTypes codes are kept distinct among live rows by the filtered unique index
            // further down. Terminals require a type, and that key cascades.
            migrationBuilder.CreateTable(
                name: "TerminalTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TerminalTypes", x => x.Id);
                });

            // TradeLots has only the Id and the audit columns. Lots can name one through the
            // nullable TradeLotId, so several lots can share a single trade lot.
            migrationBuilder.CreateTable(
                name: "TradeLots",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TradeLots", x => x.Id);
                });

            // UOMCategories groups units of measure. UOMs require a category and that key
            // cascades, and Products in turn cascade from UOMs. Physically deleting a category
            // would therefore try to remove its units and the products using them, which the
            // NoAction keys to Products elsewhere would block while those products are still
            // referenced.
            migrationBuilder.CreateTable(
                name: "UOMCategories",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UOMCategories", x => x.Id);
                });

            // Users stores login data and a PinCode of at most six characters. The filtered unique
            // index on PinCode keeps pins distinct among users whose IsDeleted is 0, which is what
            // lets FindByPinCodeAsync in IUserService expect at most one live match.
            migrationBuilder.CreateTable(
                name: "Users",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Username = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Email = table.Column<string>(type: "TEXT", nullable: false),
                    Password = table.Column<string>(type: "TEXT", nullable: false),
                    PinCode = table.Column<string>(type: "TEXT", maxLength: 6, nullable: false),
                    Active = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Users", x => x.Id);
                });

            // Vehicles limits LicensePlate to 20 characters and Model to 200; SQLite does not
            // enforce these limits itself. Plates are unique among live rows through the filtered
            // index further down, in line with the single result returned by
            // FindByLicensePlateAsync.
            migrationBuilder.CreateTable(
                name: "Vehicles",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    LicensePlate = table.Column<string>(type: "TEXT", maxLength: 20, nullable: false),
                    Model = table.Column<string>(type: "TEXT", maxLength: 200, nullable: false),
                    Active = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Vehicles", x => x.Id);
                });

            // VersionInfos has only the Id and the audit columns, and no other table in this
            // migration refers to it.
            migrationBuilder.CreateTable(
                name: "VersionInfos",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_VersionInfos", x => x.Id);
                });

            // Company holds the firm's own name, VAT number and address with an optional country.
            // The seed inserts one row whose text fields are empty and whose country is unset.
            migrationBuilder.CreateTable(
                name: "Company",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    VatNumber = table.Column<string>(type: "TEXT", nullable: false),
                    Address = table.Column<string>(type: "TEXT", nullable: false),
                    City = table.Column<string>(type: "TEXT", nullable: false),
                    PostalCode = table.Column<string>(type: "TEXT", nullable: false),
                    CountryId = table.Column<Guid>(type: "TEXT", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Company", x => x.Id);
                    // No onDelete is given, so the default NoAction applies: with foreign keys
                    // enforced, a country still named by a company row cannot be physically
                    // deleted.
                    table.ForeignKey(
                        name: "FK_Company_Countries_CountryId",
                        column: x => x.CountryId,
                        principalTable: "Countries",
                        principalColumn: "Id");
                });

            // Customers caps Code and VatNumber at 20 characters and CAE at five. Code is unique
            // among live customers through a filtered index. Two address lines, contact fields and
            // an Active flag sit beside the optional country.
            migrationBuilder.CreateTable(
                name: "Customers",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", maxLength: 20, nullable: false),
                    VatNumber = table.Column<string>(type: "TEXT", maxLength: 20, nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    CAE = table.Column<string>(type: "TEXT", maxLength: 5, nullable: false),
                    Address = table.Column<string>(type: "TEXT", nullable: false),
                    Address2 = table.Column<string>(type: "TEXT", nullable: false),
                    City = table.Column<string>(type: "TEXT", nullable: false),
                    PostalCode = table.Column<string>(type: "TEXT", nullable: false),
                    Email = table.Column<string>(type: "TEXT", nullable: false),
                    Phone = table.Column<string>(type: "TEXT", nullable: false),
                    Mobile = table.Column<string>(type: "TEXT", nullable: false),
                    Active = table.Column<bool>(type: "INTEGER", nullable: false),
                    CountryId = table.Column<Guid>(type: "TEXT", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Customers", x => x.Id);
                    // Same NoAction default as the other CountryId keys. A null CountryId is not
                    // checked against Countries at all, so customers without a country are
                    // accepted.
                    table.ForeignKey(
                        name: "FK_Customers_Countries_CountryId",
                        column: x => x.CountryId,
                        principalTable: "Countries",
                        principalColumn: "Id");
                });

            // Suppliers mirror the customer columns with one address line and add a SuppliesEggs
            // flag; codes are unique among live suppliers. Laying houses, product types and
            // product links hang off a supplier, and each of those cascades when the supplier is
            // deleted.
            migrationBuilder.CreateTable(
                name: "Suppliers",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", maxLength: 20, nullable: false),
                    VatNumber = table.Column<string>(type: "TEXT", maxLength: 20, nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    CAE = table.Column<string>(type: "TEXT", maxLength: 5, nullable: false),
                    Address = table.Column<string>(type: "TEXT", nullable: false),
                    City = table.Column<string>(type: "TEXT", nullable: false),
                    PostalCode = table.Column<string>(type: "TEXT", nullable: false),
                    Email = table.Column<string>(type: "TEXT", nullable: false),
                    Phone = table.Column<string>(type: "TEXT", nullable: false),
                    Mobile = table.Column<string>(type: "TEXT", nullable: false),
                    Active = table.Column<bool>(type: "INTEGER", nullable: false),
                    SuppliesEggs = table.Column<bool>(type: "INTEGER", nullable: false),
                    CountryId = table.Column<Guid>(type: "TEXT", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Suppliers", x => x.Id);
                    // NoAction default: a country cannot be deleted while any supplier still names
                    // it.
                    table.ForeignKey(
                        name: "FK_Suppliers_Countries_CountryId",
                        column: x => x.CountryId,
                        principalTable: "Countries",
                        principalColumn: "Id");
                });

            // Each row allows one status for one document type and says what that status means for
            // the type: initial or final, editable or not, whether it moves stock in or out or
            // counts as incoming or outgoing, whether the document can then be canceled or
            // selected, and its place in the sequence through SortOrder. No unique index covers
            // type and status together, so the schema does not stop the same pair, or two initial
            // statuses, from being stored for one type.
            migrationBuilder.CreateTable(
                name: "DocumentTypeDocumentStatusMappings",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    DocumentTypeId = table.Column<Guid>(type: "TEXT", nullable: false),
                    DocumentStatusId = table.Column<Guid>(type: "TEXT", nullable: false),
                    IsInitial = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsFinal = table.Column<bool>(type: "INTEGER", nullable: false),
                    AllowEdit = table.Column<bool>(type: "INTEGER", nullable: false),
                    MovesStockOut = table.Column<bool>(type: "INTEGER", nullable: false),
                    MovesStockIn = table.Column<bool>(type: "INTEGER", nullable: false),
                    MovesOutgoing = table.Column<bool>(type: "INTEGER", nullable: false),
                    MovesIncoming = table.Column<bool>(type: "INTEGER", nullable: false),
                    CanBeCanceled = table.Column<bool>(type: "INTEGER", nullable: false),
                    CanBeSelected = table.Column<bool>(type: "INTEGER", nullable: false),
                    SortOrder = table.Column<int>(type: "INTEGER", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Primary key only; the pairing of type and status is not part of the key, so
                    // a mapping is addressed by its own Id.
                    table.PrimaryKey("PK_DocumentTypeDocumentStatusMappings", x => x.Id);
                    // NoAction default: a document status still used by a mapping cannot be
                    // physically deleted.
                    table.ForeignKey(
                        name: "FK_DocumentTypeDocumentStatusMappings_DocumentStatuses_DocumentStatusId",
                        column: x => x.DocumentStatusId,
                        principalTable: "DocumentStatuses",
                        principalColumn: "Id");
                    // Links each mapping to its document type. The index on DocumentTypeId created
                    // below serves the per-type lookups that GetByDocumentTypeIdAsync in
                    // IDocumentTypeDocumentStatusMappingService asks for.
                    table.ForeignKey(
                        name: "FK_DocumentTypeDocumentStatusMappings_DocumentTypes_DocumentTypeId",
                        column: x => x.DocumentTypeId,
                        principalTable: "DocumentTypes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                });

            // PackSpecs is the head of a packing specification: code, name, active flag and an
            // optional handling unit type. Levels, operation types, products, warehouses and
            // packaging material allocations point back at it, none of them with cascade, so a
            // pack spec that still has children cannot be physically deleted.
            migrationBuilder.CreateTable(
                name: "PackSpecs",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    HandlingUnitTypeId = table.Column<Guid>(type: "TEXT", nullable: true),
                    Active = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PackSpecs", x => x.Id);
                    // The handling unit type is optional on a pack spec, unlike on HandlingUnits,
                    // where HandlingUnitTypeId is required.
                    table.ForeignKey(
                        name: "FK_PackSpecs_HandlingUnitTypes_HandlingUnitTypeId",
                        column: x => x.HandlingUnitTypeId,
                        principalTable: "HandlingUnitTypes",
                        principalColumn: "Id");
                });

            // Locations form a tree through the nullable ParentId, which points back into this
            // same table. TypeId is required and ties each location to a LocationType. Code
            // carries maxLength 10, and the Can... flags and IsVirtual describe what a location
            // may receive, store or supply.
            migrationBuilder.CreateTable(
                name: "Locations",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    ParentId = table.Column<Guid>(type: "TEXT", nullable: true),
                    TypeId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", maxLength: 10, nullable: false),
                    EggProducerCode = table.Column<string>(type: "TEXT", nullable: false),
                    PackingCentreCode = table.Column<string>(type: "TEXT", nullable: false),
                    Address = table.Column<string>(type: "TEXT", nullable: false),
                    City = table.Column<string>(type: "TEXT", nullable: false),
                    Active = table.Column<bool>(type: "INTEGER", nullable: false),
                    CanReceiveEggs = table.Column<bool>(type: "INTEGER", nullable: false),
                    CanStoreFinishedProducts = table.Column<bool>(type: "INTEGER", nullable: false),
                    CanSupplyProductionComponents = table.Column<bool>(type: "INTEGER", nullable: false),
                    CountryId = table.Column<Guid>(type: "TEXT", nullable: true),
                    PostalCode = table.Column<string>(type: "TEXT", nullable: false),
                    IsVirtual = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Locations", x => x.Id);
                    // A location's country is optional; with NoAction, a country still used by a
                    // location cannot be deleted.
                    table.ForeignKey(
                        name: "FK_Locations_Countries_CountryId",
                        column: x => x.CountryId,
                        principalTable: "Countries",
                        principalColumn: "Id");
                    // Every location needs a type. Under NoAction a location type still in use
                    // cannot be deleted, and a TypeId naming no existing row is rejected on
                    // insert.
                    table.ForeignKey(
                        name: "FK_Locations_LocationTypes_TypeId",
                        column: x => x.TypeId,
                        principalTable: "LocationTypes",
                        principalColumn: "Id");
                    // Self-reference for the location tree: a root location has ParentId null, and
                    // a location cannot be physically deleted while a child still names it as
                    // parent, so a subtree has to be removed from the leaves upwards.
                    table.ForeignKey(
                        name: "FK_Locations_Locations_ParentId",
                        column: x => x.ParentId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                });

            // HandlingUnits records a numbered unit per type, series and date. Counter is an
            // integer, while SeriesCode, LocationCode and LabelCode are stored as text. The
            // location is held only as LocationCode, with no key to Locations; GetLastCounterAsync
            // in IHandlingUnitService likewise takes a series, a location and a date. LabelCode
            // gets no index of its own here.
            migrationBuilder.CreateTable(
                name: "HandlingUnits",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    HandlingUnitTypeId = table.Column<Guid>(type: "TEXT", nullable: false),
                    SeriesId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Date = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Counter = table.Column<int>(type: "INTEGER", nullable: false),
                    SeriesCode = table.Column<string>(type: "TEXT", nullable: false),
                    LocationCode = table.Column<string>(type: "TEXT", nullable: false),
                    LabelCode = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_HandlingUnits", x => x.Id);
                    // The unit's type is required; a handling unit type in use cannot be
                    // physically deleted.
                    table.ForeignKey(
                        name: "FK_HandlingUnits_HandlingUnitTypes_HandlingUnitTypeId",
                        column: x => x.HandlingUnitTypeId,
                        principalTable: "HandlingUnitTypes",
                        principalColumn: "Id");
                    // The series is required as a key even though its code is also copied into
                    // SeriesCode; the copy stays as written if the series row changes.
                    table.ForeignKey(
                        name: "FK_HandlingUnits_Series_SeriesId",
                        column: x => x.SeriesId,
                        principalTable: "Series",
                        principalColumn: "Id");
                });

            // Each row places one screen in one template at a SortOrder position; both keys are
            // nullable. Deleting a template cascades to its rows, while a screen still placed in a
            // template cannot be deleted.
            migrationBuilder.CreateTable(
                name: "TerminalTemplateScreens",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    TerminalTemplateId = table.Column<Guid>(type: "TEXT", nullable: true),
                    TerminalScreenId = table.Column<Guid>(type: "TEXT", nullable: true),
                    SortOrder = table.Column<int>(type: "INTEGER", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TerminalTemplateScreens", x => x.Id);
                    // NoAction on the screen side: a TerminalScreens row cannot be deleted while a
                    // template still lists it.
                    table.ForeignKey(
                        name: "FK_TerminalTemplateScreens_TerminalScreens_TerminalScreenId",
                        column: x => x.TerminalScreenId,
                        principalTable: "TerminalScreens",
                        principalColumn: "Id");
                    // Cascade on the template side: removing a template removes its screen list
                    // with it, so no ordering rows are left pointing at nothing.
                    table.ForeignKey(
                        name: "FK_TerminalTemplateScreens_TerminalTemplates_TerminalTemplateId",
                        column: x => x.TerminalTemplateId,
                        principalTable: "TerminalTemplates",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // UOMs store a Factor and an IsReferenceUnit flag per unit within a category. In the
            // seeded Unidade category the reference unit un has factor 1 and the other units are
            // multiples of it: a dozen is 12, half a dozen 6, a ten 10 and a dozen and a half 18,
            // so 3 dozen correspond to 36 units.
            migrationBuilder.CreateTable(
                name: "UOMs",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Abbreviation = table.Column<string>(type: "TEXT", nullable: false),
                    Factor = table.Column<double>(type: "REAL", nullable: false),
                    IsReferenceUnit = table.Column<bool>(type: "INTEGER", nullable: false),
                    Active = table.Column<bool>(type: "INTEGER", nullable: false),
                    CategoryId = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Primary key; Name and Abbreviation are not unique, so two units may share a
                    // label.
                    table.PrimaryKey("PK_UOMs", x => x.Id);
                    // Cascade from the category: deleting a UOM category deletes its units, as
                    // described on UOMCategories above.
                    table.ForeignKey(
                        name: "FK_UOMs_UOMCategories_CategoryId",
                        column: x => x.CategoryId,
                        principalTable: "UOMCategories",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Employees may be tied to a login through the nullable UserId. Filtered unique
            // indexes keep employee codes distinct and allow at most one live employee per user.
            // Physically deleting the user clears UserId instead of removing the employee.
            migrationBuilder.CreateTable(
                name: "Employees",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    WorkEmail = table.Column<string>(type: "TEXT", nullable: false),
                    IsActive = table.Column<bool>(type: "INTEGER", nullable: false),
                    UserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Employees", x => x.Id);
                    // SetNull: physically deleting a user keeps the employee row and sets its
                    // UserId to null. Many employees may then share a null UserId, since SQLite
                    // treats nulls as distinct in a unique index.
                    table.ForeignKey(
                        name: "FK_Employees_Users_UserId",
                        column: x => x.UserId,
                        principalTable: "Users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                });

            // Each customer can have several shipping addresses, each with its own optional
            // country. The rows cascade away when their customer is physically deleted.
            migrationBuilder.CreateTable(
                name: "CustomerShippingAddresss",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    CustomerId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Address = table.Column<string>(type: "TEXT", nullable: false),
                    Address2 = table.Column<string>(type: "TEXT", nullable: false),
                    City = table.Column<string>(type: "TEXT", nullable: false),
                    PostalCode = table.Column<string>(type: "TEXT", nullable: false),
                    CountryId = table.Column<Guid>(type: "TEXT", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CustomerShippingAddresss", x => x.Id);
                    // NoAction default: a country used by a shipping address cannot be deleted.
                    table.ForeignKey(
                        name: "FK_CustomerShippingAddresss_Countries_CountryId",
                        column: x => x.CountryId,
                        principalTable: "Countries",
                        principalColumn: "Id");
                    // Cascade: deleting a customer deletes its shipping addresses. Setting the
                    // customer's IsDeleted flag does not trigger this, since only a physical
                    // delete fires a cascade.
                    table.ForeignKey(
                        name: "FK_CustomerShippingAddresss_Customers_CustomerId",
                        column: x => x.CustomerId,
                        principalTable: "Customers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each row records one egg producer code for a supplier. The code carries maxLength
            // 10, the same ten-character maximum EggProducerCodeValidator allows, though SQLite
            // does not enforce it. Rows cascade with their supplier.
            migrationBuilder.CreateTable(
                name: "SupplierLayingHouses",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    SupplierId = table.Column<Guid>(type: "TEXT", nullable: false),
                    EggProducerCode = table.Column<string>(type: "TEXT", maxLength: 10, nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SupplierLayingHouses", x => x.Id);
                    // Cascade: a supplier's laying houses go with it on a physical delete.
                    table.ForeignKey(
                        name: "FK_SupplierLayingHouses_Suppliers_SupplierId",
                        column: x => x.SupplierId,
                        principalTable: "Suppliers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Join rows linking a supplier to the product types it supplies. Both keys cascade, so
            // deleting either the supplier or the product type removes the link. No unique index
            // covers the pair, so the same supplier and type could be stored twice.
            migrationBuilder.CreateTable(
                name: "SupplierProductTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    SupplierId = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductTypeId = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SupplierProductTypes", x => x.Id);
                    // Cascade from the product type side: deleting a product type removes the
                    // supplier links to it, while Products still blocks the delete through its
                    // NoAction key.
                    table.ForeignKey(
                        name: "FK_SupplierProductTypes_ProductTypes_ProductTypeId",
                        column: x => x.ProductTypeId,
                        principalTable: "ProductTypes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Cascade from the supplier side, as with the other supplier children.
                    table.ForeignKey(
                        name: "FK_SupplierProductTypes_Suppliers_SupplierId",
                        column: x => x.SupplierId,
                        principalTable: "Suppliers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // A pack spec is split into numbered levels. LevelNumber is an integer with no
            // uniqueness per pack spec, and the materials of each level point here through
            // PackSpecMaterials.PackSpecLevelId.
            migrationBuilder.CreateTable(
                name: "PackSpecLevels",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    PackSpecId = table.Column<Guid>(type: "TEXT", nullable: true),
                    LevelNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PackSpecLevels", x => x.Id);
                    // PackSpecId is nullable and does not cascade, so a pack spec cannot be
                    // deleted while a level still names it.
                    table.ForeignKey(
                        name: "FK_PackSpecLevels_PackSpecs_PackSpecId",
                        column: x => x.PackSpecId,
                        principalTable: "PackSpecs",
                        principalColumn: "Id");
                });

            // Lists the operation types a pack spec applies to. OperationTypeCode is an INTEGER
            // here, while DocumentTypes stores its OperationTypeCode as TEXT, so the two columns
            // do not share a representation.
            migrationBuilder.CreateTable(
                name: "PackSpecOperationTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    PackSpecId = table.Column<Guid>(type: "TEXT", nullable: false),
                    OperationTypeCode = table.Column<int>(type: "INTEGER", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PackSpecOperationTypes", x => x.Id);
                    // PackSpecId is required here but the key still has no cascade, so the
                    // operation types must be removed before their pack spec.
                    table.ForeignKey(
                        name: "FK_PackSpecOperationTypes_PackSpecs_PackSpecId",
                        column: x => x.PackSpecId,
                        principalTable: "PackSpecs",
                        principalColumn: "Id");
                });

            // EggGraders describes one grading machine: code, name, import and export paths, a
            // MachineNumber stored as INTEGER, track and lane counts, an accumulator flag and a
            // text lane mapping. Each grader needs a type and a location. Laying houses,
            // production-system mappings, grader products and product mappings cascade from it,
            // while runs and terminals referring to a grader block its deletion.
            migrationBuilder.CreateTable(
                name: "EggGraders",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    ImportPath = table.Column<string>(type: "TEXT", nullable: false),
                    ExportPath = table.Column<string>(type: "TEXT", nullable: false),
                    MachineNumber = table.Column<ulong>(type: "INTEGER", nullable: false),
                    TrackGroupLaneMappingStr = table.Column<string>(type: "TEXT", nullable: false),
                    HasAccumulator = table.Column<bool>(type: "INTEGER", nullable: false),
                    NumTracks = table.Column<int>(type: "INTEGER", nullable: false),
                    NumLanes = table.Column<int>(type: "INTEGER", nullable: false),
                    EggGraderTypeId = table.Column<Guid>(type: "TEXT", nullable: false),
                    LocationId = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EggGraders", x => x.Id);
                    // The grader type is required and NoAction applies, so the seeded grader type
                    // cannot be deleted while a grader uses it.
                    table.ForeignKey(
                        name: "FK_EggGraders_EggGraderTypes_EggGraderTypeId",
                        column: x => x.EggGraderTypeId,
                        principalTable: "EggGraderTypes",
                        principalColumn: "Id");
                    // A grader sits in one required location; that location cannot be deleted
                    // while the grader exists.
                    table.ForeignKey(
                        name: "FK_EggGraders_Locations_LocationId",
                        column: x => x.LocationId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                });

            // Join rows tying a pack spec to locations. Both keys are nullable and neither
            // cascades, so both the pack spec and the location are protected from deletion while
            // linked.
            migrationBuilder.CreateTable(
                name: "PackSpecWarehouses",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    PackSpecId = table.Column<Guid>(type: "TEXT", nullable: true),
                    LocationId = table.Column<Guid>(type: "TEXT", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PackSpecWarehouses", x => x.Id);
                    table.ForeignKey(
                        name: "FK_PackSpecWarehouses_Locations_LocationId",
                        column: x => x.LocationId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PackSpecWarehouses_PackSpecs_PackSpecId",
                        column: x => x.PackSpecId,
                        principalTable: "PackSpecs",
                        principalColumn: "Id");
                });

            // Products hold reference, name, GTIN and ExpirationDays, and require a product type,
            // a UOM, an activity status and a stock tracking type. Category and the four egg
            // attributes are optional. Many tables point at Products: BOMs, lots, packagings,
            // document lines, allocations, pack spec rows and production run products.
            migrationBuilder.CreateTable(
                name: "Products",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Reference = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    GTIN = table.Column<string>(type: "TEXT", nullable: false),
                    ExpirationDays = table.Column<int>(type: "INTEGER", nullable: false),
                    ProductTypeId = table.Column<Guid>(type: "TEXT", nullable: false),
                    UOMId = table.Column<Guid>(type: "TEXT", nullable: false),
                    ActivityStatusId = table.Column<Guid>(type: "TEXT", nullable: false),
                    StockTrackingTypeId = table.Column<Guid>(type: "TEXT", nullable: false),
                    CategoryId = table.Column<Guid>(type: "TEXT", nullable: true),
                    EggGradeId = table.Column<Guid>(type: "TEXT", nullable: true),
                    EggProductionSystemId = table.Column<Guid>(type: "TEXT", nullable: true),
                    EggSizeId = table.Column<Guid>(type: "TEXT", nullable: true),
                    EggDefectId = table.Column<Guid>(type: "TEXT", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Primary key; Reference and GTIN get no unique index here, so
                    // FindByReferenceAsync in IProductService has no schema guarantee of a single
                    // match.
                    table.PrimaryKey("PK_Products", x => x.Id);
                    // Required activity status under NoAction: the active and inactive seed rows
                    // cannot be deleted while a product uses them.
                    table.ForeignKey(
                        name: "FK_Products_ActivityStatuses_ActivityStatusId",
                        column: x => x.ActivityStatusId,
                        principalTable: "ActivityStatuses",
                        principalColumn: "Id");
                    // Optional defect; a product with no defect leaves EggDefectId null, which the
                    // key does not check.
                    table.ForeignKey(
                        name: "FK_Products_EggDefects_EggDefectId",
                        column: x => x.EggDefectId,
                        principalTable: "EggDefects",
                        principalColumn: "Id");
                    // Optional egg grade under NoAction, like the other egg attributes.
                    table.ForeignKey(
                        name: "FK_Products_EggGrades_EggGradeId",
                        column: x => x.EggGradeId,
                        principalTable: "EggGrades",
                        principalColumn: "Id");
                    // Optional production system; the same EggProductionSystems rows are
                    // referenced from Lots, ProductionRuns and ProductionRunSupplies too.
                    table.ForeignKey(
                        name: "FK_Products_EggProductionSystems_EggProductionSystemId",
                        column: x => x.EggProductionSystemId,
                        principalTable: "EggProductionSystems",
                        principalColumn: "Id");
                    // Optional single egg size. ProductEggSizeMappings further down can list
                    // several sizes for one product in addition to this column.
                    table.ForeignKey(
                        name: "FK_Products_EggSizes_EggSizeId",
                        column: x => x.EggSizeId,
                        principalTable: "EggSizes",
                        principalColumn: "Id");
                    // Optional category; the index on CategoryId below serves filtering products
                    // by category.
                    table.ForeignKey(
                        name: "FK_Products_ProductCategories_CategoryId",
                        column: x => x.CategoryId,
                        principalTable: "ProductCategories",
                        principalColumn: "Id");
                    // Required product type; ProductFilter and GetAllAsync in IProductService may
                    // narrow by it, served by the ProductTypeId index.
                    table.ForeignKey(
                        name: "FK_Products_ProductTypes_ProductTypeId",
                        column: x => x.ProductTypeId,
                        principalTable: "ProductTypes",
                        principalColumn: "Id");
                    // Required stock tracking type under NoAction.
                    table.ForeignKey(
                        name: "FK_Products_StockTrackingTypes_StockTrackingTypeId",
                        column: x => x.StockTrackingTypeId,
                        principalTable: "StockTrackingTypes",
                        principalColumn: "Id");
                    // The only cascading key on Products. Physically deleting a UOM would try to
                    // delete its products with it, but the NoAction keys that other tables hold on
                    // Products would block that while any product is still referenced.
                    table.ForeignKey(
                        name: "FK_Products_UOMs_UOMId",
                        column: x => x.UOMId,
                        principalTable: "UOMs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Drivers may be linked to an employee and to a vehicle, both optional, and neither
            // key cascades. Name and Active are stored on the driver itself rather than read
            // through the employee.
            migrationBuilder.CreateTable(
                name: "Drivers",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Active = table.Column<bool>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    EmployeeId = table.Column<Guid>(type: "TEXT", nullable: true),
                    VehicleId = table.Column<Guid>(type: "TEXT", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Drivers", x => x.Id);
                    // An employee referenced by a driver cannot be deleted under NoAction.
                    table.ForeignKey(
                        name: "FK_Drivers_Employees_EmployeeId",
                        column: x => x.EmployeeId,
                        principalTable: "Employees",
                        principalColumn: "Id");
                    // A vehicle referenced by a driver cannot be deleted under NoAction; documents
                    // also point at vehicles directly.
                    table.ForeignKey(
                        name: "FK_Drivers_Vehicles_VehicleId",
                        column: x => x.VehicleId,
                        principalTable: "Vehicles",
                        principalColumn: "Id");
                });

            // Join rows between an egg grader and a location. Both keys cascade, so deleting
            // either the grader or the location removes the link.
            migrationBuilder.CreateTable(
                name: "EggGraderLayingHouses",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    EggGraderId = table.Column<Guid>(type: "TEXT", nullable: false),
                    LocationId = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EggGraderLayingHouses", x => x.Id);
                    // Cascade from the grader: its laying house links go with it.
                    table.ForeignKey(
                        name: "FK_EggGraderLayingHouses_EggGraders_EggGraderId",
                        column: x => x.EggGraderId,
                        principalTable: "EggGraders",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Cascade from the location as well, unlike most keys to Locations, which use
                    // NoAction.
                    table.ForeignKey(
                        name: "FK_EggGraderLayingHouses_Locations_LocationId",
                        column: x => x.LocationId,
                        principalTable: "Locations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Maps a text identifier, EggGraderStringId, for one grader to a production system.
            // Rows go with their grader on delete, but a production system that is still mapped
            // cannot be deleted.
            migrationBuilder.CreateTable(
                name: "EggGraderProductionSystemMappings",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    EggGraderStringId = table.Column<string>(type: "TEXT", nullable: false),
                    EggGraderId = table.Column<Guid>(type: "TEXT", nullable: false),
                    EggProductionSystemId = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EggGraderProductionSystemMappings", x => x.Id);
                    // Cascade from the grader, so these mappings never outlive it.
                    table.ForeignKey(
                        name: "FK_EggGraderProductionSystemMappings_EggGraders_EggGraderId",
                        column: x => x.EggGraderId,
                        principalTable: "EggGraders",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // NoAction on the production system side.
                    table.ForeignKey(
                        name: "FK_EggGraderProductionSystemMappings_EggProductionSystems_EggProductionSystemId",
                        column: x => x.EggProductionSystemId,
                        principalTable: "EggProductionSystems",
                        principalColumn: "Id");
                });

            // Products as one grader names them, by code and name. EggGraderProductMappings then
            // links each of them to a product in Products. Rows cascade with their grader.
            migrationBuilder.CreateTable(
                name: "EggGraderProducts",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    EggGraderId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EggGraderProducts", x => x.Id);
                    // Cascade: deleting a grader removes its product list. The mapping rows are
                    // removed through their own cascading EggGraderId, since their key to
                    // EggGraderProducts does not cascade.
                    table.ForeignKey(
                        name: "FK_EggGraderProducts_EggGraders_EggGraderId",
                        column: x => x.EggGraderId,
                        principalTable: "EggGraders",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Terminals carry a code of at most four characters, a required type and optional
            // location, series, grader and template. Two more location keys name where components
            // come from and where finished products go. Two nullable self-references let a
            // terminal name other terminals as its document printer and label printer.
            // DocumentPrinter, DocumentReport and DocumentNumCopies hold print settings as plain
            // values.
            migrationBuilder.CreateTable(
                name: "Terminals",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", maxLength: 4, nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Active = table.Column<bool>(type: "INTEGER", nullable: false),
                    TerminalTypeId = table.Column<Guid>(type: "TEXT", nullable: false),
                    LocationId = table.Column<Guid>(type: "TEXT", nullable: true),
                    SeriesId = table.Column<Guid>(type: "TEXT", nullable: true),
                    EggGraderId = table.Column<Guid>(type: "TEXT", nullable: true),
                    ComponentLocationId = table.Column<Guid>(type: "TEXT", nullable: true),
                    FinishedProductLocationId = table.Column<Guid>(type: "TEXT", nullable: true),
                    TerminalTemplateId = table.Column<Guid>(type: "TEXT", nullable: true),
                    DocumentPrinterTerminalId = table.Column<Guid>(type: "TEXT", nullable: true),
                    LabelPrinterTerminalId = table.Column<Guid>(type: "TEXT", nullable: true),
                    DocumentPrinter = table.Column<string>(type: "TEXT", nullable: false),
                    DocumentReport = table.Column<string>(type: "TEXT", nullable: false),
                    DocumentNumCopies = table.Column<int>(type: "INTEGER", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Terminals", x => x.Id);
                    // Optional grader; a grader cannot be deleted while a terminal names it.
                    table.ForeignKey(
                        name: "FK_Terminals_EggGraders_EggGraderId",
                        column: x => x.EggGraderId,
                        principalTable: "EggGraders",
                        principalColumn: "Id");
                    // Component location, optional and under NoAction like the other two location
                    // keys on this table.
                    table.ForeignKey(
                        name: "FK_Terminals_Locations_ComponentLocationId",
                        column: x => x.ComponentLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                    // Finished product location, a separate key to the same Locations table.
                    table.ForeignKey(
                        name: "FK_Terminals_Locations_FinishedProductLocationId",
                        column: x => x.FinishedProductLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                    // The terminal's own location, a third key into Locations; each of the three
                    // has its own index below.
                    table.ForeignKey(
                        name: "FK_Terminals_Locations_LocationId",
                        column: x => x.LocationId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                    // Optional series; a series used by a terminal cannot be deleted.
                    table.ForeignKey(
                        name: "FK_Terminals_Series_SeriesId",
                        column: x => x.SeriesId,
                        principalTable: "Series",
                        principalColumn: "Id");
                    // Optional template under NoAction, although the template's own screen rows
                    // cascade from it.
                    table.ForeignKey(
                        name: "FK_Terminals_TerminalTemplates_TerminalTemplateId",
                        column: x => x.TerminalTemplateId,
                        principalTable: "TerminalTemplates",
                        principalColumn: "Id");
                    // Cascade from TerminalTypes: deleting a terminal type deletes its terminals,
                    // and through them their printers and states, which cascade in turn.
                    table.ForeignKey(
                        name: "FK_Terminals_TerminalTypes_TerminalTypeId",
                        column: x => x.TerminalTypeId,
                        principalTable: "TerminalTypes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Self-reference: a terminal may send documents to another terminal; the
                    // terminal named here cannot be deleted while this reference stands.
                    table.ForeignKey(
                        name: "FK_Terminals_Terminals_DocumentPrinterTerminalId",
                        column: x => x.DocumentPrinterTerminalId,
                        principalTable: "Terminals",
                        principalColumn: "Id");
                    // Second self-reference, for labels; it can name the same terminal as the
                    // document printer or a different one.
                    table.ForeignKey(
                        name: "FK_Terminals_Terminals_LabelPrinterTerminalId",
                        column: x => x.LabelPrinterTerminalId,
                        principalTable: "Terminals",
                        principalColumn: "Id");
                });

            // BOMs define, for one product, a BaseQuantity whose database default is 1, a
            // FreshEggQuantity and a required activity status. Their lines live in BOMLines and
            // cascade from the BOM.
            migrationBuilder.CreateTable(
                name: "BOMs",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    BaseQuantity = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    FreshEggQuantity = table.Column<int>(type: "INTEGER", nullable: false),
                    ActivityStatusId = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductId = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BOMs", x => x.Id);
                    // Required activity status under NoAction, as on Products.
                    table.ForeignKey(
                        name: "FK_BOMs_ActivityStatuses_ActivityStatusId",
                        column: x => x.ActivityStatusId,
                        principalTable: "ActivityStatuses",
                        principalColumn: "Id");
                    // Required product; a product with a BOM cannot be deleted under NoAction.
                    table.ForeignKey(
                        name: "FK_BOMs_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                });

            // Contents of a handling unit: each row holds a product, a quantity in a given UOM, a
            // UOMFactor stored on the row itself and a BaseQuantity. Because the factor lives on
            // this row, later edits to the UOMs row do not change the factor recorded here.
            migrationBuilder.CreateTable(
                name: "HandlingUnitProducts",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    HandlingUnitId = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Quantity = table.Column<double>(type: "REAL", nullable: false),
                    UOMId = table.Column<Guid>(type: "TEXT", nullable: false),
                    UOMFactor = table.Column<double>(type: "REAL", nullable: false),
                    BaseQuantity = table.Column<double>(type: "REAL", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Primary key; a unit may hold several rows for the same product, since no
                    // unique index covers unit and product.
                    table.PrimaryKey("PK_HandlingUnitProducts", x => x.Id);
                    // NoAction: a handling unit cannot be physically deleted while contents still
                    // point at it.
                    table.ForeignKey(
                        name: "FK_HandlingUnitProducts_HandlingUnits_HandlingUnitId",
                        column: x => x.HandlingUnitId,
                        principalTable: "HandlingUnits",
                        principalColumn: "Id");
                    // Required product; products held in a unit are protected from deletion.
                    table.ForeignKey(
                        name: "FK_HandlingUnitProducts_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                    // Required UOM, under NoAction here even though Products cascade from UOMs.
                    table.ForeignKey(
                        name: "FK_HandlingUnitProducts_UOMs_UOMId",
                        column: x => x.UOMId,
                        principalTable: "UOMs",
                        principalColumn: "Id");
                });

            // Lots belong to a type, a series and a product. They may also have a parent lot id, a
            // trade lot, a production system, a packing centre location, a sequence number, an egg
            // producer code and lay, production and best-before dates. The code is unique per
            // product among live lots, so two products may share a lot code but one product cannot
            // reuse it.
            migrationBuilder.CreateTable(
                name: "Lots",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    LotTypeId = table.Column<Guid>(type: "TEXT", nullable: false),
                    SeriesId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    ParentId = table.Column<Guid>(type: "TEXT", nullable: true),
                    ProductId = table.Column<Guid>(type: "TEXT", nullable: false),
                    EggProductionSystemId = table.Column<Guid>(type: "TEXT", nullable: true),
                    TradeLotId = table.Column<Guid>(type: "TEXT", nullable: true),
                    PackingCenterLocationId = table.Column<Guid>(type: "TEXT", nullable: true),
                    SequenceNumber = table.Column<int>(type: "INTEGER", nullable: true),
                    EggProducerCode = table.Column<string>(type: "TEXT", nullable: true),
                    LayDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    ProductionDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    BestBeforeDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Primary key; ParentId is a plain nullable column, with no foreign key
                    // declared for it in this table.
                    table.PrimaryKey("PK_Lots", x => x.Id);
                    // Optional production system under NoAction.
                    table.ForeignKey(
                        name: "FK_Lots_EggProductionSystems_EggProductionSystemId",
                        column: x => x.EggProductionSystemId,
                        principalTable: "EggProductionSystems",
                        principalColumn: "Id");
                    // Optional packing centre location; the same pattern recurs on ProductionRuns.
                    table.ForeignKey(
                        name: "FK_Lots_Locations_PackingCenterLocationId",
                        column: x => x.PackingCenterLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                    // Required lot type; the three seeded types cannot be deleted while lots use
                    // them.
                    table.ForeignKey(
                        name: "FK_Lots_LotTypes_LotTypeId",
                        column: x => x.LotTypeId,
                        principalTable: "LotTypes",
                        principalColumn: "Id");
                    // Required product, part of the unique code index, so a lot's code is only
                    // meaningful together with its product.
                    table.ForeignKey(
                        name: "FK_Lots_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                    // Required series under NoAction.
                    table.ForeignKey(
                        name: "FK_Lots_Series_SeriesId",
                        column: x => x.SeriesId,
                        principalTable: "Series",
                        principalColumn: "Id");
                    // Optional trade lot; several lots can name the same one.
                    table.ForeignKey(
                        name: "FK_Lots_TradeLots_TradeLotId",
                        column: x => x.TradeLotId,
                        principalTable: "TradeLots",
                        principalColumn: "Id");
                });

            // Each row names a material for a pack spec level with its quantity, quantity per
            // layer and UOM. It can also name a separator product with its own per-layer quantity
            // and UOM. PackSpecMaterialType is stored as text and defaults to Main in the
            // database.
            migrationBuilder.CreateTable(
                name: "PackSpecMaterials",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    PackSpecLevelId = table.Column<Guid>(type: "TEXT", nullable: true),
                    PackSpecMaterialType = table.Column<string>(type: "TEXT", nullable: false, defaultValue: "Main"),
                    ProductId = table.Column<Guid>(type: "TEXT", nullable: true),
                    Quantity = table.Column<double>(type: "REAL", nullable: false),
                    QuantityPerLayer = table.Column<double>(type: "REAL", nullable: false),
                    UOMId = table.Column<Guid>(type: "TEXT", nullable: true),
                    SeparatorProductId = table.Column<Guid>(type: "TEXT", nullable: true),
                    SeparatorQuantityPerLayer = table.Column<double>(type: "REAL", nullable: false),
                    SeparatorUOMId = table.Column<Guid>(type: "TEXT", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Primary key; PackagingMaterialAllocations point here to say which material
                    // an allocation came from.
                    table.PrimaryKey("PK_PackSpecMaterials", x => x.Id);
                    // Optional level; a level cannot be deleted while materials still point at it.
                    table.ForeignKey(
                        name: "FK_PackSpecMaterials_PackSpecLevels_PackSpecLevelId",
                        column: x => x.PackSpecLevelId,
                        principalTable: "PackSpecLevels",
                        principalColumn: "Id");
                    // Material product, optional and under NoAction.
                    table.ForeignKey(
                        name: "FK_PackSpecMaterials_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                    // Second key into Products for the separator, so one row can protect two
                    // products from deletion.
                    table.ForeignKey(
                        name: "FK_PackSpecMaterials_Products_SeparatorProductId",
                        column: x => x.SeparatorProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                    // Separator UOM, a separate key from the material UOM.
                    table.ForeignKey(
                        name: "FK_PackSpecMaterials_UOMs_SeparatorUOMId",
                        column: x => x.SeparatorUOMId,
                        principalTable: "UOMs",
                        principalColumn: "Id");
                    // Material UOM, under NoAction.
                    table.ForeignKey(
                        name: "FK_PackSpecMaterials_UOMs_UOMId",
                        column: x => x.UOMId,
                        principalTable: "UOMs",
                        principalColumn: "Id");
                });

            // Links a pack spec to a product with a Quantity and a TotalQuantity, each with its
            // own optional UOM, plus a name. All keys are nullable and none cascades.
            migrationBuilder.CreateTable(
                name: "PackSpecProducts",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    PackSpecId = table.Column<Guid>(type: "TEXT", nullable: true),
                    ProductId = table.Column<Guid>(type: "TEXT", nullable: true),
                    Quantity = table.Column<double>(type: "REAL", nullable: false),
                    TotalQuantity = table.Column<double>(type: "REAL", nullable: false),
                    QuantityUOMId = table.Column<Guid>(type: "TEXT", nullable: true),
                    TotalQuantityUOMId = table.Column<Guid>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PackSpecProducts", x => x.Id);
                    // Optional pack spec under NoAction.
                    table.ForeignKey(
                        name: "FK_PackSpecProducts_PackSpecs_PackSpecId",
                        column: x => x.PackSpecId,
                        principalTable: "PackSpecs",
                        principalColumn: "Id");
                    // Optional product; GetByProductIdAsync in IPackSpecProductService filters on
                    // this column, served by the ProductId index below.
                    table.ForeignKey(
                        name: "FK_PackSpecProducts_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                    // UOM for Quantity.
                    table.ForeignKey(
                        name: "FK_PackSpecProducts_UOMs_QuantityUOMId",
                        column: x => x.QuantityUOMId,
                        principalTable: "UOMs",
                        principalColumn: "Id");
                    // UOM for TotalQuantity, a second key into UOMs that may differ from the
                    // first.
                    table.ForeignKey(
                        name: "FK_PackSpecProducts_UOMs_TotalQuantityUOMId",
                        column: x => x.TotalQuantityUOMId,
                        principalTable: "UOMs",
                        principalColumn: "Id");
                });

            // Join rows listing the egg sizes a product covers. Neither key cascades, so a product
            // or size that is still linked cannot be deleted.
            migrationBuilder.CreateTable(
                name: "ProductEggSizeMappings",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductId = table.Column<Guid>(type: "TEXT", nullable: false),
                    EggSizeId = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductEggSizeMappings", x => x.Id);
                    // Required egg size under NoAction.
                    table.ForeignKey(
                        name: "FK_ProductEggSizeMappings_EggSizes_EggSizeId",
                        column: x => x.EggSizeId,
                        principalTable: "EggSizes",
                        principalColumn: "Id");
                    // Required product; GetByProductIdAsync in IProductEggSizeMappingService reads
                    // by this column.
                    table.ForeignKey(
                        name: "FK_ProductEggSizeMappings_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                });

            // Says how much of a product, in which UOM, goes with a handling unit type. All three
            // keys are required and none cascades.
            migrationBuilder.CreateTable(
                name: "ProductHandlingUnitTypeMappings",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductId = table.Column<Guid>(type: "TEXT", nullable: false),
                    HandlingUnitTypeId = table.Column<Guid>(type: "TEXT", nullable: false),
                    UOMId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Quantity = table.Column<double>(type: "REAL", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductHandlingUnitTypeMappings", x => x.Id);
                    // Required handling unit type under NoAction.
                    table.ForeignKey(
                        name: "FK_ProductHandlingUnitTypeMappings_HandlingUnitTypes_HandlingUnitTypeId",
                        column: x => x.HandlingUnitTypeId,
                        principalTable: "HandlingUnitTypes",
                        principalColumn: "Id");
                    // Required product under NoAction.
                    table.ForeignKey(
                        name: "FK_ProductHandlingUnitTypeMappings_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                    // Required UOM for Quantity.
                    table.ForeignKey(
                        name: "FK_ProductHandlingUnitTypeMappings_UOMs_UOMId",
                        column: x => x.UOMId,
                        principalTable: "UOMs",
                        principalColumn: "Id");
                });

            // A product's packagings, each with a name, a quantity and its own GTIN. Documents,
            // document lines, allocations, production run products and packaging lines may refer
            // to one.
            migrationBuilder.CreateTable(
                name: "ProductPackagings",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Quantity = table.Column<double>(type: "REAL", nullable: false),
                    GTIN = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductPackagings", x => x.Id);
                    // Required product; a product with packagings cannot be deleted while they
                    // remain.
                    table.ForeignKey(
                        name: "FK_ProductPackagings_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                });

            // Links products to suppliers together with a GTIN for that pairing. Deleting the
            // supplier removes the links, while a referenced product blocks its own deletion.
            migrationBuilder.CreateTable(
                name: "ProductSuppliers",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductId = table.Column<Guid>(type: "TEXT", nullable: false),
                    SupplierId = table.Column<Guid>(type: "TEXT", nullable: false),
                    GTIN = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductSuppliers", x => x.Id);
                    // NoAction on the product side.
                    table.ForeignKey(
                        name: "FK_ProductSuppliers_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                    // Cascade from the supplier, like the supplier's other child tables.
                    table.ForeignKey(
                        name: "FK_ProductSuppliers_Suppliers_SupplierId",
                        column: x => x.SupplierId,
                        principalTable: "Suppliers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Maps a grader's product to a catalogue product. EggGraderId is nullable and
            // cascades, while the keys to the grader product and to the product do not.
            migrationBuilder.CreateTable(
                name: "EggGraderProductMappings",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    EggGraderId = table.Column<Guid>(type: "TEXT", nullable: true),
                    EggGraderProductId = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductId = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EggGraderProductMappings", x => x.Id);
                    // NoAction to EggGraderProducts: a grader product still mapped cannot be
                    // deleted on its own, though deleting the whole grader clears both tables
                    // through their cascades.
                    table.ForeignKey(
                        name: "FK_EggGraderProductMappings_EggGraderProducts_EggGraderProductId",
                        column: x => x.EggGraderProductId,
                        principalTable: "EggGraderProducts",
                        principalColumn: "Id");
                    // Cascade from the grader; a null EggGraderId leaves the row out of that
                    // cascade.
                    table.ForeignKey(
                        name: "FK_EggGraderProductMappings_EggGraders_EggGraderId",
                        column: x => x.EggGraderId,
                        principalTable: "EggGraders",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Required product under NoAction.
                    table.ForeignKey(
                        name: "FK_EggGraderProductMappings_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                });

            // Printers attached to a terminal by name; they cascade with the terminal.
            migrationBuilder.CreateTable(
                name: "TerminalPrinters",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    TerminalId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TerminalPrinters", x => x.Id);
                    // Cascade: printers are removed with their terminal, and, through the terminal
                    // type cascade, with that type as well.
                    table.ForeignKey(
                        name: "FK_TerminalPrinters_Terminals_TerminalId",
                        column: x => x.TerminalId,
                        principalTable: "Terminals",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Pairs a terminal with a screen, both required. Rows cascade from either side.
            migrationBuilder.CreateTable(
                name: "TerminalStates",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    TerminalId = table.Column<Guid>(type: "TEXT", nullable: false),
                    TerminalScreenId = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TerminalStates", x => x.Id);
                    // Cascade from the screen: deleting a screen clears the states that point at
                    // it.
                    table.ForeignKey(
                        name: "FK_TerminalStates_TerminalScreens_TerminalScreenId",
                        column: x => x.TerminalScreenId,
                        principalTable: "TerminalScreens",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Cascade from the terminal.
                    table.ForeignKey(
                        name: "FK_TerminalStates_Terminals_TerminalId",
                        column: x => x.TerminalId,
                        principalTable: "Terminals",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Numbered component lines of a BOM with an optional product and UOM and a product
            // quantity. Lines cascade with their BOM.
            migrationBuilder.CreateTable(
                name: "BOMLines",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    BOMId = table.Column<Guid>(type: "TEXT", nullable: false),
                    LineNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    ProductId = table.Column<Guid>(type: "TEXT", nullable: true),
                    ProductQuantity = table.Column<double>(type: "REAL", nullable: false),
                    UOMId = table.Column<Guid>(type: "TEXT", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Primary key; LineNumber is not unique per BOM, so the numbering is kept by
                    // the writer.
                    table.PrimaryKey("PK_BOMLines", x => x.Id);
                    // Cascade: lines go with their BOM.
                    table.ForeignKey(
                        name: "FK_BOMLines_BOMs_BOMId",
                        column: x => x.BOMId,
                        principalTable: "BOMs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Optional product under NoAction.
                    table.ForeignKey(
                        name: "FK_BOMLines_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                    // Optional UOM under NoAction.
                    table.ForeignKey(
                        name: "FK_BOMLines_UOMs_UOMId",
                        column: x => x.UOMId,
                        principalTable: "UOMs",
                        principalColumn: "Id");
                });

            // A run of one egg grader from an origin to a destination location, with a status, a
            // date, start and end times and a lot code. A lot, lay date, packing centre and
            // production system are optional. EndDateTime is not nullable, so every run row
            // carries a value there.
            migrationBuilder.CreateTable(
                name: "ProductionRuns",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Date = table.Column<DateTime>(type: "TEXT", nullable: false),
                    StartDateTime = table.Column<DateTime>(type: "TEXT", nullable: false),
                    EndDateTime = table.Column<DateTime>(type: "TEXT", nullable: false),
                    LayDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    LotCode = table.Column<string>(type: "TEXT", nullable: false),
                    LotId = table.Column<Guid>(type: "TEXT", nullable: true),
                    OriginLocationId = table.Column<Guid>(type: "TEXT", nullable: false),
                    DestinationLocationId = table.Column<Guid>(type: "TEXT", nullable: false),
                    PackingCenterLocationId = table.Column<Guid>(type: "TEXT", nullable: true),
                    EggGraderId = table.Column<Guid>(type: "TEXT", nullable: false),
                    EggProductionSystemId = table.Column<Guid>(type: "TEXT", nullable: true),
                    ProductionRunStatusId = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Primary key; runs are looked up by grader through the EggGraderId index
                    // below.
                    table.PrimaryKey("PK_ProductionRuns", x => x.Id);
                    // Required grader under NoAction; FindUnfinishedByEggGraderIdAsync in
                    // IProductionRunService selects runs by this column.
                    table.ForeignKey(
                        name: "FK_ProductionRuns_EggGraders_EggGraderId",
                        column: x => x.EggGraderId,
                        principalTable: "EggGraders",
                        principalColumn: "Id");
                    // Optional production system.
                    table.ForeignKey(
                        name: "FK_ProductionRuns_EggProductionSystems_EggProductionSystemId",
                        column: x => x.EggProductionSystemId,
                        principalTable: "EggProductionSystems",
                        principalColumn: "Id");
                    // Destination location, required.
                    table.ForeignKey(
                        name: "FK_ProductionRuns_Locations_DestinationLocationId",
                        column: x => x.DestinationLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                    // Origin location, required, a second key into Locations.
                    table.ForeignKey(
                        name: "FK_ProductionRuns_Locations_OriginLocationId",
                        column: x => x.OriginLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                    // Optional packing centre location, a third key into Locations.
                    table.ForeignKey(
                        name: "FK_ProductionRuns_Locations_PackingCenterLocationId",
                        column: x => x.PackingCenterLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                    // Optional lot; the text LotCode column stays filled when no Lots row is
                    // linked.
                    table.ForeignKey(
                        name: "FK_ProductionRuns_Lots_LotId",
                        column: x => x.LotId,
                        principalTable: "Lots",
                        principalColumn: "Id");
                    // Required run status; GetUnfinishedAsync in IProductionRunService may select
                    // on it.
                    table.ForeignKey(
                        name: "FK_ProductionRuns_ProductionRunStatuses_ProductionRunStatusId",
                        column: x => x.ProductionRunStatusId,
                        principalTable: "ProductionRunStatuses",
                        principalColumn: "Id");
                });

            // Documents is the widest table: a required type, series, status and date with an
            // integer Number, optional links to parties, locations, product, BOM, packaging,
            // driver, vehicle and production lot, several quantities, and a run of text columns
            // such as CustomerName or DestinationLocationCity. Those text columns are separate
            // from the keys, so they keep the text as written even if the referenced row later
            // changes. RelatedDocumentId points back into Documents to tie one document to
            // another.
            migrationBuilder.CreateTable(
                name: "Documents",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    DocumentTypeId = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedByEmployeeId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByEmployeeId = table.Column<Guid>(type: "TEXT", nullable: true),
                    SeriesId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Number = table.Column<int>(type: "INTEGER", nullable: false),
                    DocumentStatusId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Date = table.Column<DateTime>(type: "TEXT", nullable: false),
                    PlannedProductionDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    RelatedDocumentId = table.Column<Guid>(type: "TEXT", nullable: true),
                    OriginLocationId = table.Column<Guid>(type: "TEXT", nullable: true),
                    CustomerId = table.Column<Guid>(type: "TEXT", nullable: true),
                    SupplierId = table.Column<Guid>(type: "TEXT", nullable: true),
                    DestinationLocationId = table.Column<Guid>(type: "TEXT", nullable: true),
                    ProductId = table.Column<Guid>(type: "TEXT", nullable: true),
                    BOMId = table.Column<Guid>(type: "TEXT", nullable: true),
                    ProductPackagingId = table.Column<Guid>(type: "TEXT", nullable: true),
                    DriverId = table.Column<Guid>(type: "TEXT", nullable: true),
                    VehicleId = table.Column<Guid>(type: "TEXT", nullable: true),
                    LayDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    ProductionDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    DispatchDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    EstimatedArrivalDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    ShipmentDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    TotalQuantity = table.Column<double>(type: "REAL", nullable: false),
                    ProductionQuantity = table.Column<double>(type: "REAL", nullable: true),
                    QuantityPlanned = table.Column<double>(type: "REAL", nullable: false),
                    QuantityProduced = table.Column<double>(type: "REAL", nullable: false),
                    ProductionLotId = table.Column<Guid>(type: "TEXT", nullable: true),
                    DocumentTypeCode = table.Column<string>(type: "TEXT", nullable: false),
                    DocumentTypeDescription = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedByEmployeeName = table.Column<string>(type: "TEXT", nullable: false),
                    UpdatedByEmployeeName = table.Column<string>(type: "TEXT", nullable: false),
                    SeriesCode = table.Column<string>(type: "TEXT", nullable: false),
                    Barcode = table.Column<string>(type: "TEXT", nullable: false),
                    OriginLocationName = table.Column<string>(type: "TEXT", nullable: false),
                    OriginLocationAddress = table.Column<string>(type: "TEXT", nullable: false),
                    OriginLocationCity = table.Column<string>(type: "TEXT", nullable: false),
                    OriginLocationPostalCode = table.Column<string>(type: "TEXT", nullable: false),
                    OriginLocationCountryName = table.Column<string>(type: "TEXT", nullable: false),
                    CustomerName = table.Column<string>(type: "TEXT", nullable: false),
                    SupplierName = table.Column<string>(type: "TEXT", nullable: false),
                    SupplierDocumentReference = table.Column<string>(type: "TEXT", nullable: false),
                    DestinationLocationName = table.Column<string>(type: "TEXT", nullable: false),
                    DestinationLocationAddress = table.Column<string>(type: "TEXT", nullable: false),
                    DestinationLocationCity = table.Column<string>(type: "TEXT", nullable: false),
                    DestinationLocationPostalCode = table.Column<string>(type: "TEXT", nullable: false),
                    DestinationLocationCountryName = table.Column<string>(type: "TEXT", nullable: false),
                    DriverName = table.Column<string>(type: "TEXT", nullable: false),
                    VehicleModel = table.Column<string>(type: "TEXT", nullable: false),
                    VehicleLicensePlate = table.Column<string>(type: "TEXT", nullable: false),
                    ProductionLotCode = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Primary key; Number is indexed but not unique, so the same number can recur
                    // across types and series.
                    table.PrimaryKey("PK_Documents", x => x.Id);
                    // Optional BOM under NoAction.
                    table.ForeignKey(
                        name: "FK_Documents_BOMs_BOMId",
                        column: x => x.BOMId,
                        principalTable: "BOMs",
                        principalColumn: "Id");
                    // Optional customer; CustomerName keeps its own text copy.
                    table.ForeignKey(
                        name: "FK_Documents_Customers_CustomerId",
                        column: x => x.CustomerId,
                        principalTable: "Customers",
                        principalColumn: "Id");
                    // Required current status; SetDocumentStatusAsync in IDocumentService changes
                    // it, and DocumentStatusChanges keeps a history of changes.
                    table.ForeignKey(
                        name: "FK_Documents_DocumentStatuses_DocumentStatusId",
                        column: x => x.DocumentStatusId,
                        principalTable: "DocumentStatuses",
                        principalColumn: "Id");
                    // Required type; DocumentTypeCode and DocumentTypeDescription keep text copies
                    // beside it.
                    table.ForeignKey(
                        name: "FK_Documents_DocumentTypes_DocumentTypeId",
                        column: x => x.DocumentTypeId,
                        principalTable: "DocumentTypes",
                        principalColumn: "Id");
                    // Self-reference: a document may name a related document, and that document
                    // cannot be deleted while named. The RelatedDocumentId index below serves
                    // FindByRelatedDocumentIdAsync-style lookups.
                    table.ForeignKey(
                        name: "FK_Documents_Documents_RelatedDocumentId",
                        column: x => x.RelatedDocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id");
                    // Optional driver; DriverName keeps its own copy.
                    table.ForeignKey(
                        name: "FK_Documents_Drivers_DriverId",
                        column: x => x.DriverId,
                        principalTable: "Drivers",
                        principalColumn: "Id");
                    // Destination location, optional; GetLastUpdatedAtAsync and
                    // GetUpdatedSinceAsync in IDocumentService take a destination location filter.
                    table.ForeignKey(
                        name: "FK_Documents_Locations_DestinationLocationId",
                        column: x => x.DestinationLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                    // Origin location, optional, with its name and address copied into text
                    // columns.
                    table.ForeignKey(
                        name: "FK_Documents_Locations_OriginLocationId",
                        column: x => x.OriginLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                    // Optional production lot; ProductionLotCode keeps the code as text.
                    table.ForeignKey(
                        name: "FK_Documents_Lots_ProductionLotId",
                        column: x => x.ProductionLotId,
                        principalTable: "Lots",
                        principalColumn: "Id");
                    // Optional product packaging.
                    table.ForeignKey(
                        name: "FK_Documents_ProductPackagings_ProductPackagingId",
                        column: x => x.ProductPackagingId,
                        principalTable: "ProductPackagings",
                        principalColumn: "Id");
                    // Optional product under NoAction.
                    table.ForeignKey(
                        name: "FK_Documents_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                    // Required series; SeriesCode keeps a text copy.
                    table.ForeignKey(
                        name: "FK_Documents_Series_SeriesId",
                        column: x => x.SeriesId,
                        principalTable: "Series",
                        principalColumn: "Id");
                    // Optional supplier; SupplierName and SupplierDocumentReference are text
                    // columns beside it.
                    table.ForeignKey(
                        name: "FK_Documents_Suppliers_SupplierId",
                        column: x => x.SupplierId,
                        principalTable: "Suppliers",
                        principalColumn: "Id");
                    // Optional vehicle; VehicleModel and VehicleLicensePlate are copied as text.
                    table.ForeignKey(
                        name: "FK_Documents_Vehicles_VehicleId",
                        column: x => x.VehicleId,
                        principalTable: "Vehicles",
                        principalColumn: "Id");
                });

            // Component lines of a product packaging with an optional product and UOM and a
            // quantity. None of the keys cascades.
            migrationBuilder.CreateTable(
                name: "ProductPackagingLines",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductPackagingId = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductId = table.Column<Guid>(type: "TEXT", nullable: true),
                    Quantity = table.Column<double>(type: "REAL", nullable: false),
                    UOMId = table.Column<Guid>(type: "TEXT", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductPackagingLines", x => x.Id);
                    // Required packaging under NoAction: a packaging cannot be deleted while lines
                    // remain.
                    table.ForeignKey(
                        name: "FK_ProductPackagingLines_ProductPackagings_ProductPackagingId",
                        column: x => x.ProductPackagingId,
                        principalTable: "ProductPackagings",
                        principalColumn: "Id");
                    // Optional product under NoAction.
                    table.ForeignKey(
                        name: "FK_ProductPackagingLines_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                    // Optional UOM under NoAction.
                    table.ForeignKey(
                        name: "FK_ProductPackagingLines_UOMs_UOMId",
                        column: x => x.UOMId,
                        principalTable: "UOMs",
                        principalColumn: "Id");
                });

            // What feeds a production run: source and infeed type codes, a lay date, a production
            // system, a location through PavillionId, a supplier, a lot, a sort order, an egg
            // producer code and a text zone list, with a required supply status. Rows cascade when
            // either their run or their status is deleted.
            migrationBuilder.CreateTable(
                name: "ProductionRunSupplies",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductionRunId = table.Column<Guid>(type: "TEXT", nullable: false),
                    TelvorixId = table.Column<int>(type: "INTEGER", nullable: false),
                    EggSourceTypeCode = table.Column<string>(type: "TEXT", nullable: true),
                    InfeedTypeCode = table.Column<string>(type: "TEXT", nullable: true),
                    LayDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    EggProductionSystemId = table.Column<Guid>(type: "TEXT", nullable: true),
                    PavillionId = table.Column<Guid>(type: "TEXT", nullable: true),
                    SupplierId = table.Column<Guid>(type: "TEXT", nullable: true),
                    LotId = table.Column<Guid>(type: "TEXT", nullable: true),
                    SortOrder = table.Column<int>(type: "INTEGER", nullable: false),
                    EggProducerCode = table.Column<string>(type: "TEXT", nullable: false),
                    ZonesStr = table.Column<string>(type: "TEXT", nullable: false),
                    ProductionRunSupplyStatusId = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Primary key; SortOrder is not unique per run.
                    table.PrimaryKey("PK_ProductionRunSupplies", x => x.Id);
                    // Optional production system under NoAction.
                    table.ForeignKey(
                        name: "FK_ProductionRunSupplies_EggProductionSystems_EggProductionSystemId",
                        column: x => x.EggProductionSystemId,
                        principalTable: "EggProductionSystems",
                        principalColumn: "Id");
                    // Optional location named through PavillionId, under NoAction.
                    table.ForeignKey(
                        name: "FK_ProductionRunSupplies_Locations_PavillionId",
                        column: x => x.PavillionId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                    // Optional lot under NoAction.
                    table.ForeignKey(
                        name: "FK_ProductionRunSupplies_Lots_LotId",
                        column: x => x.LotId,
                        principalTable: "Lots",
                        principalColumn: "Id");
                    // Cascade from the supply status, as noted on ProductionRunSupplyStatuses.
                    table.ForeignKey(
                        name: "FK_ProductionRunSupplies_ProductionRunSupplyStatuses_ProductionRunSupplyStatusId",
                        column: x => x.ProductionRunSupplyStatusId,
                        principalTable: "ProductionRunSupplyStatuses",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Cascade from the run: a run's supplies go with it, as do its products below.
                    table.ForeignKey(
                        name: "FK_ProductionRunSupplies_ProductionRuns_ProductionRunId",
                        column: x => x.ProductionRunId,
                        principalTable: "ProductionRuns",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Optional supplier under NoAction.
                    table.ForeignKey(
                        name: "FK_ProductionRunSupplies_Suppliers_SupplierId",
                        column: x => x.SupplierId,
                        principalTable: "Suppliers",
                        principalColumn: "Id");
                });

            // Numbered lines of a document. A line may point at an origin line in this same table
            // and at an origin document id. It carries ordered and actual quantities both in its
            // UOM and as base quantities, with UOMFactor stored on the row. Product reference, UOM
            // name and abbreviation, SSCC and GTIN are stored as text copies, and DocumentLineType
            // is a text column.
            migrationBuilder.CreateTable(
                name: "DocumentLines",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    DocumentId = table.Column<Guid>(type: "TEXT", nullable: false),
                    LineNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    OriginDocumentId = table.Column<Guid>(type: "TEXT", nullable: true),
                    OriginDocumentLineNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    OriginDocumentLineId = table.Column<Guid>(type: "TEXT", nullable: true),
                    ProductId = table.Column<Guid>(type: "TEXT", nullable: true),
                    OrderedQuantity = table.Column<double>(type: "REAL", nullable: false),
                    Quantity = table.Column<double>(type: "REAL", nullable: false),
                    UOMId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UOMFactor = table.Column<double>(type: "REAL", nullable: false),
                    ProductPackagingId = table.Column<Guid>(type: "TEXT", nullable: true),
                    OrderedBaseQuantity = table.Column<double>(type: "REAL", nullable: false),
                    BaseQuantity = table.Column<double>(type: "REAL", nullable: false),
                    DocumentLineType = table.Column<string>(type: "TEXT", nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: false),
                    ProductReference = table.Column<string>(type: "TEXT", nullable: false),
                    UOMName = table.Column<string>(type: "TEXT", nullable: false),
                    UOMAbbreviation = table.Column<string>(type: "TEXT", nullable: false),
                    SSCC = table.Column<string>(type: "TEXT", nullable: false),
                    GTIN = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Primary key; LineNumber is not unique per document.
                    table.PrimaryKey("PK_DocumentLines", x => x.Id);
                    // Self-reference with SetNull: physically deleting an origin line clears
                    // OriginDocumentLineId on the lines that came from it instead of deleting
                    // them.
                    table.ForeignKey(
                        name: "FK_DocumentLines_DocumentLines_OriginDocumentLineId",
                        column: x => x.OriginDocumentLineId,
                        principalTable: "DocumentLines",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                    // NoAction: a document cannot be physically deleted while lines still point at
                    // it, so its lines have to go first.
                    table.ForeignKey(
                        name: "FK_DocumentLines_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id");
                    // SetNull: deleting a packaging clears the line's ProductPackagingId and keeps
                    // the line.
                    table.ForeignKey(
                        name: "FK_DocumentLines_ProductPackagings_ProductPackagingId",
                        column: x => x.ProductPackagingId,
                        principalTable: "ProductPackagings",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                    // SetNull: deleting a product clears ProductId while ProductReference and
                    // Description keep the text.
                    table.ForeignKey(
                        name: "FK_DocumentLines_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                    // SetNull: deleting a UOM clears UOMId while UOMName and UOMAbbreviation keep
                    // the text and UOMFactor keeps the factor.
                    table.ForeignKey(
                        name: "FK_DocumentLines_UOMs_UOMId",
                        column: x => x.UOMId,
                        principalTable: "UOMs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                });

            // Status history for a document: old status, new status, when it changed and the
            // changing user's id. The old status is nullable, so a change can record no previous
            // status. Rows cascade with their document.
            migrationBuilder.CreateTable(
                name: "DocumentStatusChanges",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    DocumentId = table.Column<Guid>(type: "TEXT", nullable: false),
                    OldDocumentStatusId = table.Column<Guid>(type: "TEXT", nullable: true),
                    NewDocumentStatusId = table.Column<Guid>(type: "TEXT", nullable: false),
                    ChangedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    ChangedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Primary key; changes are ordered by ChangedAt, not by key.
                    table.PrimaryKey("PK_DocumentStatusChanges", x => x.Id);
                    // Required new status under NoAction.
                    table.ForeignKey(
                        name: "FK_DocumentStatusChanges_DocumentStatuses_NewDocumentStatusId",
                        column: x => x.NewDocumentStatusId,
                        principalTable: "DocumentStatuses",
                        principalColumn: "Id");
                    // Optional old status, a second key into DocumentStatuses.
                    table.ForeignKey(
                        name: "FK_DocumentStatusChanges_DocumentStatuses_OldDocumentStatusId",
                        column: x => x.OldDocumentStatusId,
                        principalTable: "DocumentStatuses",
                        principalColumn: "Id");
                    // Cascade: a document's history goes with the document. A physical delete is
                    // still blocked by its lines and allocations, whose keys use NoAction.
                    table.ForeignKey(
                        name: "FK_DocumentStatusChanges_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Packaging material moved for a document: product, quantity with UOM, factor and base
            // quantity, origin and destination location and handling unit, lot, a text
            // StockMovementType, and the pack spec, material and level number it came from, plus
            // copies of the UOM name and abbreviation.
            migrationBuilder.CreateTable(
                name: "PackagingMaterialAllocations",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    DocumentId = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Quantity = table.Column<double>(type: "REAL", nullable: false),
                    UOMId = table.Column<Guid>(type: "TEXT", nullable: false),
                    UOMFactor = table.Column<double>(type: "REAL", nullable: false),
                    BaseQuantity = table.Column<double>(type: "REAL", nullable: false),
                    OriginLocationId = table.Column<Guid>(type: "TEXT", nullable: true),
                    DestinationLocationId = table.Column<Guid>(type: "TEXT", nullable: true),
                    LotId = table.Column<Guid>(type: "TEXT", nullable: true),
                    OriginHandlingUnitId = table.Column<Guid>(type: "TEXT", nullable: true),
                    DestinationHandlingUnitId = table.Column<Guid>(type: "TEXT", nullable: true),
                    StockMovementType = table.Column<string>(type: "TEXT", nullable: false),
                    PackSpecId = table.Column<Guid>(type: "TEXT", nullable: true),
                    PackSpecMaterialId = table.Column<Guid>(type: "TEXT", nullable: true),
                    LevelNumber = table.Column<int>(type: "INTEGER", nullable: true),
                    UOMName = table.Column<string>(type: "TEXT", nullable: false),
                    UOMAbbreviation = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Primary key; several allocations may exist per document and material.
                    table.PrimaryKey("PK_PackagingMaterialAllocations", x => x.Id);
                    // Required document under NoAction.
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id");
                    // Destination handling unit, optional.
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_HandlingUnits_DestinationHandlingUnitId",
                        column: x => x.DestinationHandlingUnitId,
                        principalTable: "HandlingUnits",
                        principalColumn: "Id");
                    // Origin handling unit, optional, a second key into HandlingUnits.
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_HandlingUnits_OriginHandlingUnitId",
                        column: x => x.OriginHandlingUnitId,
                        principalTable: "HandlingUnits",
                        principalColumn: "Id");
                    // Destination location, optional.
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_Locations_DestinationLocationId",
                        column: x => x.DestinationLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                    // Origin location, optional.
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_Locations_OriginLocationId",
                        column: x => x.OriginLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                    // Optional lot.
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_Lots_LotId",
                        column: x => x.LotId,
                        principalTable: "Lots",
                        principalColumn: "Id");
                    // Optional pack spec material the allocation was taken from.
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_PackSpecMaterials_PackSpecMaterialId",
                        column: x => x.PackSpecMaterialId,
                        principalTable: "PackSpecMaterials",
                        principalColumn: "Id");
                    // Optional pack spec, kept beside the material key; LevelNumber is a plain
                    // integer rather than a key to PackSpecLevels.
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_PackSpecs_PackSpecId",
                        column: x => x.PackSpecId,
                        principalTable: "PackSpecs",
                        principalColumn: "Id");
                    // Required product under NoAction.
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                    // Cascade from UOMs: deleting a UOM deletes allocations measured in it, unlike
                    // DocumentLines, which set UOMId to null instead.
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_UOMs_UOMId",
                        column: x => x.UOMId,
                        principalTable: "UOMs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Links a production run to a production order document. The order key cascades, so
            // deleting that document removes the link. ProductionRunId is a plain required column
            // here; only the order side is a foreign key.
            migrationBuilder.CreateTable(
                name: "ProductionRunProductions",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductionRunId = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductionOrderId = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductionRunProductions", x => x.Id);
                    // Cascade from the order document.
                    table.ForeignKey(
                        name: "FK_ProductionRunProductions_Documents_ProductionOrderId",
                        column: x => x.ProductionOrderId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Products planned and made within a run: product, BOM, optional packaging and
            // production order document, planned and actual quantity, optional start and
            // best-before dates, text lane and zone lists, an integer id column and a required
            // production state. Rows cascade with their run.
            migrationBuilder.CreateTable(
                name: "ProductionRunProducts",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductionRunId = table.Column<Guid>(type: "TEXT", nullable: false),
                    TelvorixId = table.Column<int>(type: "INTEGER", nullable: false),
                    StartDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    ProductionOrderDocumentId = table.Column<Guid>(type: "TEXT", nullable: true),
                    ProductId = table.Column<Guid>(type: "TEXT", nullable: false),
                    BOMId = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductPackagingId = table.Column<Guid>(type: "TEXT", nullable: true),
                    PlannedQuantity = table.Column<double>(type: "REAL", nullable: false),
                    Quantity = table.Column<double>(type: "REAL", nullable: false),
                    BestBeforeDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    LanesStr = table.Column<string>(type: "TEXT", nullable: false),
                    ZonesStr = table.Column<string>(type: "TEXT", nullable: false),
                    ProductionStateId = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Primary key; the integer id column beside it is not unique here.
                    table.PrimaryKey("PK_ProductionRunProducts", x => x.Id);
                    // Required BOM under NoAction.
                    table.ForeignKey(
                        name: "FK_ProductionRunProducts_BOMs_BOMId",
                        column: x => x.BOMId,
                        principalTable: "BOMs",
                        principalColumn: "Id");
                    // Optional production order document under NoAction, unlike the cascading key
                    // on ProductionRunProductions.
                    table.ForeignKey(
                        name: "FK_ProductionRunProducts_Documents_ProductionOrderDocumentId",
                        column: x => x.ProductionOrderDocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id");
                    // Optional packaging.
                    table.ForeignKey(
                        name: "FK_ProductionRunProducts_ProductPackagings_ProductPackagingId",
                        column: x => x.ProductPackagingId,
                        principalTable: "ProductPackagings",
                        principalColumn: "Id");
                    // Cascade from the run.
                    table.ForeignKey(
                        name: "FK_ProductionRunProducts_ProductionRuns_ProductionRunId",
                        column: x => x.ProductionRunId,
                        principalTable: "ProductionRuns",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Required production state under NoAction.
                    table.ForeignKey(
                        name: "FK_ProductionRunProducts_ProductionStates_ProductionStateId",
                        column: x => x.ProductionStateId,
                        principalTable: "ProductionStates",
                        principalColumn: "Id");
                    // Required product under NoAction.
                    table.ForeignKey(
                        name: "FK_ProductionRunProducts_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                });

            // Splits a document line across stock: product and optional packaging, quantity with
            // UOM, factor and base quantity, origin and destination location and handling unit,
            // lot, and copies of the UOM name and abbreviation. Allocations cascade with their
            // line but also point at the document directly with NoAction, so they block the
            // document's physical deletion.
            migrationBuilder.CreateTable(
                name: "DocumentLineAllocations",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    DocumentId = table.Column<Guid>(type: "TEXT", nullable: false),
                    DocumentLineId = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductId = table.Column<Guid>(type: "TEXT", nullable: false),
                    ProductPackagingId = table.Column<Guid>(type: "TEXT", nullable: true),
                    Quantity = table.Column<double>(type: "REAL", nullable: false),
                    UOMId = table.Column<Guid>(type: "TEXT", nullable: false),
                    UOMFactor = table.Column<double>(type: "REAL", nullable: false),
                    BaseQuantity = table.Column<double>(type: "REAL", nullable: false),
                    OriginLocationId = table.Column<Guid>(type: "TEXT", nullable: true),
                    DestinationLocationId = table.Column<Guid>(type: "TEXT", nullable: true),
                    LotId = table.Column<Guid>(type: "TEXT", nullable: true),
                    OriginHandlingUnitId = table.Column<Guid>(type: "TEXT", nullable: true),
                    DestinationHandlingUnitId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UOMName = table.Column<string>(type: "TEXT", nullable: false),
                    UOMAbbreviation = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UpdatedByUserId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Primary key; several allocations per line are allowed.
                    table.PrimaryKey("PK_DocumentLineAllocations", x => x.Id);
                    // Cascade from the line: removing a line removes its allocations.
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_DocumentLines_DocumentLineId",
                        column: x => x.DocumentLineId,
                        principalTable: "DocumentLines",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // NoAction to the document, in addition to the path through the line.
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id");
                    // Destination handling unit, optional.
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_HandlingUnits_DestinationHandlingUnitId",
                        column: x => x.DestinationHandlingUnitId,
                        principalTable: "HandlingUnits",
                        principalColumn: "Id");
                    // Origin handling unit, optional.
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_HandlingUnits_OriginHandlingUnitId",
                        column: x => x.OriginHandlingUnitId,
                        principalTable: "HandlingUnits",
                        principalColumn: "Id");
                    // Destination location, optional.
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_Locations_DestinationLocationId",
                        column: x => x.DestinationLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                    // Origin location, optional.
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_Locations_OriginLocationId",
                        column: x => x.OriginLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                    // Optional lot.
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_Lots_LotId",
                        column: x => x.LotId,
                        principalTable: "Lots",
                        principalColumn: "Id");
                    // Optional packaging.
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_ProductPackagings_ProductPackagingId",
                        column: x => x.ProductPackagingId,
                        principalTable: "ProductPackagings",
                        principalColumn: "Id");
                    // Required product under NoAction.
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                    // Cascade from UOMs, as on PackagingMaterialAllocations.
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_UOMs_UOMId",
                        column: x => x.UOMId,
                        principalTable: "UOMs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Seeds the active and inactive statuses with fixed ids. CreatedAt and UpdatedAt are
            // DateTime.MinValue and the user ids null, so these rows sort before any row stamped
            // at a real time in the UpdatedAt index, as do the other seed rows below.
            migrationBuilder.InsertData(
                table: "ActivityStatuses",
                columns: new[] { "Id", "Code", "CreatedAt", "CreatedByUserId", "Description", "IsDeleted", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("502d2ab7-2356-476a-92c9-e77637c5b642"), "active", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Ativo", false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("e0eab567-66ba-4db1-8c07-fe61d6592baf"), "inactive", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Inativo", false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds one company row whose text fields are empty and whose country is unset.
            migrationBuilder.InsertData(
                table: "Company",
                columns: new[] { "Id", "Address", "City", "CountryId", "CreatedAt", "CreatedByUserId", "IsDeleted", "Name", "PostalCode", "UpdatedAt", "UpdatedByUserId", "VatNumber" },
                values: new object[] { new Guid("00000000-0000-0000-0000-000000000000"), "", "", null, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "", "", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "" });

            // Seeds the 27 European Union member countries with Portuguese names and their Iso2
            // codes under fixed ids, so other rows can reference them by id from the first run.
            migrationBuilder.InsertData(
                table: "Countries",
                columns: new[] { "Id", "CreatedAt", "CreatedByUserId", "IsDeleted", "Iso2", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("0bbd81a9-dfbb-4835-9eb9-7b9032bf1c7e"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "DK", "Dinamarca", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("115b7618-6d9d-4d70-b6e3-0dd8e38f16d3"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "FI", "Finlândia", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("131f057c-695f-472a-b716-9e16957c359a"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "CZ", "Chéquia", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("216ca921-91ef-4006-b4d9-0b05ec96a2cd"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "LT", "Lituânia", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("238767c4-be58-45da-ab1d-ab7ae5db8c26"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "NL", "Países Baixos", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("268cf49d-2236-40ae-b211-dd1693fc3b73"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "AT", "Áustria", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("2befe7f3-c28c-429f-a760-f6b76b03d8dd"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "PL", "Polónia", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("327eba0a-9fb0-42ee-9f8e-1b8565728b54"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "BE", "Bélgica", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("3c794a3b-8054-4763-9bb7-fd1f58f762ad"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "EE", "Estónia", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("6d31e4b5-a974-4969-8ac7-7593744d5192"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "GR", "Grécia", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("72b1883b-bb53-4c61-b2f4-9e18732bd5c4"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "DE", "Alemanha", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("7591267a-93b2-4424-bd20-641e550afdd4"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "PT", "Portugal", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("a8616f7e-8c59-4fac-9f83-9217a1436cab"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "SI", "Eslovénia", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("b0e2c69c-cafd-402c-b461-3eed83959b96"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "BG", "Bulgária", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("b299bddc-ffe8-4778-acd0-58593d5742ca"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "LV", "Letónia", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("b4948313-2454-438c-ae47-08c34cd9084d"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "SE", "Suécia", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("bc866d6a-efa0-41c3-9986-aa18045bbf04"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "RO", "Roménia", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("bdc8a4f9-ef86-48fd-9897-e182553edb92"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "CY", "Chipre", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("be7c35c1-46ea-4eda-aa61-ec446fd16eb7"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "HR", "Croácia", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("c5273020-6b6a-42de-bd0f-444a478a64b2"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "IE", "Irlanda", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("c84c126b-1043-4fec-be53-fb86bda0bdef"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "FR", "França", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("c8d2301f-96dd-45fd-b99a-fb3e3eee08b3"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "LU", "Luxemburgo", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("cdbeddb4-17f0-4107-b675-9acd7fcb7cc4"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "IT", "Itália", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("cded8f34-d765-45d2-931a-4167e7c171b9"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "ES", "Espanha", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("d61131f1-0ce8-4d25-8a20-59296a9977a5"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "SK", "Eslováquia", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("e0a0f048-cd62-47f2-9de4-afe0b4d80666"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "MT", "Malta", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("e753cc29-3ef8-46d7-8dce-051df2e43e1a"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "HU", "Hungria", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds ten status codes: draft, open, confirmed, in progress, ready, in transit,
            // quality control, finished, closed and canceled. Which of them a document type uses
            // is set by the mapping rows seeded further down.
            migrationBuilder.InsertData(
                table: "DocumentStatuses",
                columns: new[] { "Id", "Code", "CreatedAt", "CreatedByUserId", "Description", "IsDeleted", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("00e19279-ed4f-48aa-a1fb-0788f65a3ead"), "quality_control", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Controlo de Qualidade", false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("05d014b8-ca90-4b98-8a24-eb972eef0bbc"), "finished", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Finalizado", false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("178a7bde-1ff8-40ca-aa2e-685412159003"), "in_transit", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Em Trânsito", false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("479c4560-9487-4c6c-9ed2-ccd2d29018dc"), "in_progress", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Em Progresso", false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("4ca1e301-da50-44d9-b332-ccb8cd654e92"), "closed", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Fechado", false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("4fb6c1f9-9181-40e3-a64d-de9dc30dfda2"), "ready", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Preparado", false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("5d435218-b277-40f2-9d4d-97fe58008188"), "canceled", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Cancelado", false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("88024af3-02ef-4fed-a2bb-aced6d21d6a6"), "open", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Aberto", false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("8c23579a-fb30-40e4-96c7-151e05cb22a6"), "draft", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Rascunho", false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("ba9abdb2-f8fb-48b9-85d6-8df26a3c8d24"), "confirmed", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Confirmado", false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds eleven document types. OperationTypeCode groups them as internal, incoming,
            // adjustment, outgoing, hatchery, external or production. AffectsStock is false only
            // for the supplier requisition RF and the customer order EC.
            migrationBuilder.InsertData(
                table: "DocumentTypes",
                columns: new[] { "Id", "AffectsStock", "Code", "CreatedAt", "CreatedByUserId", "Description", "IsDeleted", "OperationTypeCode", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("36ee2dce-beb4-434a-89d7-921cadf8aed2"), true, "MS", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Movimento Interno", false, "internal", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("4764d6a9-0999-444c-848a-c75010728f35"), false, "RF", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Requisição a Fornecedor", false, "incoming", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("494c21e5-a289-430d-9c6b-cc152906fe3d"), true, "AS", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Ajuste de Stock", false, "adjustment", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("5b6c87dd-55c7-49f3-a0ce-b2131d09a190"), true, "EX", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Expediçao", false, "outgoing", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("6d064491-dd82-4862-9c67-f84323ae71ee"), true, "RM", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Recepção de Mercadorias", false, "incoming", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("705915e7-5ee3-485d-9efb-f2856df97ce8"), true, "GR", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Guia de Recolha", false, "hatchery", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("9a8d35a9-db03-4725-9e34-f01ff85d696d"), true, "GT", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Guia de Transporte", false, "external", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("a1bfca22-4622-489a-8cd7-af398c983009"), false, "EC", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Encomenda de Cliente", false, "outgoing", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("e2317d70-68fd-4f8c-99bc-98e16a0fbb7c"), true, "DF", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Devolução ao Fornecedor", false, "outgoing", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("e5a5d53f-970e-409c-acfc-e72876b2bf35"), true, "OP", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Ordem de Produção", false, "production", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("fde930e4-bcf3-4fc7-a366-103db4b4b355"), true, "SI", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Stock Inicial", false, "adjustment", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds two defects, dirty and cracked.
            migrationBuilder.InsertData(
                table: "EggDefects",
                columns: new[] { "Id", "Code", "CreatedAt", "CreatedByUserId", "IsDeleted", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("01d798b5-1f35-4158-aacf-ec229a5bf2e0"), "dirty", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Sujo", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("527fda19-350b-4a68-a2af-9578a6bbba53"), "cracked", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Fissurado", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds the single grader type, which every EggGraders row must reference through its
            // required type key.
            migrationBuilder.InsertData(
                table: "EggGraderTypes",
                columns: new[] { "Id", "Code", "CreatedAt", "CreatedByUserId", "IsDeleted", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[] { new Guid("fea8f5cc-c27b-4ea9-8a86-68d7ed0812e9"), "telvorix", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Telvorix", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null });

            // Seeds grades A and B, with codes and names equal.
            migrationBuilder.InsertData(
                table: "EggGrades",
                columns: new[] { "Id", "Code", "CreatedAt", "CreatedByUserId", "IsDeleted", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("00810bea-164e-4f81-ab39-ace600a7876a"), "A", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "A", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("63a469b5-ddc9-4625-bbf2-8183dac9dd02"), "B", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "B", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds the four production systems with integer codes 0, 1, 2 and 3. The Code values,
            // not the Guids, line up with the production-system digit EggProducerCodeValidator
            // checks.
            migrationBuilder.InsertData(
                table: "EggProductionSystems",
                columns: new[] { "Id", "Code", "CreatedAt", "CreatedByUserId", "IsDeleted", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("0b895690-9c81-48ea-a8c0-8209c86b3baa"), 2, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Solo", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("0bd5ca39-2d49-4a13-a272-00b17d92e2d2"), 1, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Ar Livre", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("1ff59cca-cda7-49c8-aad9-bceb0e667323"), 3, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Gaiolas Melhoradas", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("22d00a39-55a7-40c9-9b3d-725ee3cc0e26"), 0, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Biológico", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds four sizes whose bands share edges: 53.0 is the maximum of S and the minimum
            // of M, 63.0 ends M and starts L, and 73.0 ends L and starts XL, whose null maximum
            // leaves it unbounded. A 63.0 g egg therefore matches both M and L by value, and which
            // one it gets depends on whether the reading code treats bounds as inclusive.
            migrationBuilder.InsertData(
                table: "EggSizes",
                columns: new[] { "Id", "Code", "CreatedAt", "CreatedByUserId", "IsDeleted", "MaxWeight", "MinWeight", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("09c7dd48-541f-4172-b4b9-d6a42c5b5f0b"), "M", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, 63.0, 53.0, "Médio", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("3b977cc0-9196-4b79-91f7-bf2ddf70b290"), "S", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, 53.0, 0.0, "Pequeno", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("50022f69-ad05-428a-8db4-7a474164bbf0"), "XL", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, null, 73.0, "Gigante", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("d617c125-032b-4c5e-b25d-15ed69346c68"), "L", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, 73.0, 63.0, "Grande", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds one active pallet handling unit type coded PAL.
            migrationBuilder.InsertData(
                table: "HandlingUnitTypes",
                columns: new[] { "Id", "Active", "Code", "CreatedAt", "CreatedByUserId", "IsDeleted", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[] { new Guid("9e11699f-333c-48bd-98b1-2fa1c3fe65e1"), true, "PAL", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Palete", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null });

            // Seeds four system location types: building is the only root type, the egg production
            // site the only type that produces eggs, and the warehouse the only type with stock.
            migrationBuilder.InsertData(
                table: "LocationTypes",
                columns: new[] { "Id", "Code", "CreatedAt", "CreatedByUserId", "HasStock", "IsDeleted", "IsRoot", "IsSystem", "Name", "ProducesEggs", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("0f550165-5cef-4445-9e76-2eeafe281b15"), "egg_production_site", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, false, false, true, "Pavilhão Ovos", true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("12f4180f-9b24-4907-a56e-e5497ac639ce"), "warehouse", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, true, false, false, true, "Armazém Stock", false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("1ffe4ebb-001e-4f62-84ae-466665ff6620"), "packing_centre", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, false, false, true, "Centro de Classificação", false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("71b83636-68db-4c7f-ad31-975a4858c9f7"), "building", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, false, true, true, "Edifício", false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds production, hatchery and purchased lot types.
            migrationBuilder.InsertData(
                table: "LotTypes",
                columns: new[] { "Id", "Code", "CreatedAt", "CreatedByUserId", "IsDeleted", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("5f7ad4ce-96f0-4701-801b-543611bfd6ec"), "production", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Produção", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("9706615d-226d-42dc-a9a5-e7ebf0ab2585"), "hatchery", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Postura", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("d9128417-bef5-4499-96eb-c0cb86203782"), "purchased", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Compra", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds six product types: byproduct, consumable, packaged egg, packing material, raw
            // egg and graded egg. Only consumable and packing material have IsComponent set.
            migrationBuilder.InsertData(
                table: "ProductTypes",
                columns: new[] { "Id", "Code", "CreatedAt", "CreatedByUserId", "IsComponent", "IsDeleted", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("14c9f1ca-dc03-4d5d-8a7c-1acc48952cca"), "byproduct", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, false, "Subproduto", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("168d0edb-1e4d-47c1-b6cb-9cc76838eec3"), "consumable", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, true, false, "Consumível", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("2e18a284-7d78-412f-b5a1-35433b4101a3"), "packagedegg", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, false, "Ovo Embalado", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("3f2bc49f-006e-4e8e-a2f7-a600417f2c07"), "packingmaterial", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, true, false, "Material de Embalamento", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("8af6e5e7-4258-42f0-9c67-4482518079d1"), "rawegg", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, false, "Ovo Fresco", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("aba35fb1-59a2-4313-8dce-0f3ed0b900a3"), "gradedegg", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, false, "Ovo Classificado", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds seven run statuses: in_progress, stopped, ready, draft, finished, open and
            // canceled, all with IsActive true.
            migrationBuilder.InsertData(
                table: "ProductionRunStatuses",
                columns: new[] { "Id", "Code", "CreatedAt", "CreatedByUserId", "IsActive", "IsDeleted", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("01f9d154-599c-4980-ab0e-d53414224425"), "in_progress", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, true, false, "Em Progresso", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("47af2dc7-927f-486a-9c40-0f040eb23c46"), "stopped", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, true, false, "Parado", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("ab739347-b357-47a8-b4f2-60ed21aab05a"), "ready", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, true, false, "Preparado", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("cb28f0e9-77cb-420b-9adc-d24a81aced2b"), "draft", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, true, false, "Rascunho", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("e0d93c99-0b6b-4074-8fcc-ecfb680e5f12"), "finished", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, true, false, "Finalizado", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("eaab24d6-6c89-4895-bd08-8d59ff71bd99"), "open", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, true, false, "Aberto", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("ec9ee198-2240-4962-916e-a9c9ccdecb8c"), "canceled", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, true, false, "Cancelado", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds two supply statuses, active and waiting, each with a colour string.
            migrationBuilder.InsertData(
                table: "ProductionRunSupplyStatuses",
                columns: new[] { "Id", "Code", "Color", "CreatedAt", "CreatedByUserId", "IsDeleted", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("43695911-35ec-497d-9bfe-2089bf768ae6"), "active", "#28A745", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Ativo", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("a416461e-0e2a-4ee2-9385-7a1e3de4615f"), "waiting", "#E99D00", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Em Espera", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds six production states with colour strings. Codes here are camelCase
            // (inProgress) while DocumentStatuses and ProductionRunStatuses use in_progress, so a
            // lookup by code has to use each table's own spelling.
            migrationBuilder.InsertData(
                table: "ProductionStates",
                columns: new[] { "Id", "Code", "Color", "CreatedAt", "CreatedByUserId", "IsDeleted", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("7df641f6-c58a-477c-bbbb-43585ec068b2"), "ready", "#17A2B8", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Pronto", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("84b0b63b-0244-4228-bc82-4f4c7bec224d"), "inProgress", "#28A745", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Em execução", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("8536e131-0c24-40bd-84a4-2e6fd70246bc"), "stopped", "#6C757D", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Parado", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("8c5f1415-fd8c-41bf-afb4-01ab19cd724b"), "draft", "#A0AEC0", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Rascunho", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("cc90888c-2ef0-4a16-800c-8d6bae50c74a"), "finished", "#28A745", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Concluido", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("e0dab92f-c683-4016-9b1b-d4719e86207e"), "pending", "#E99D00", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Pendente", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds three tracking types: lot, quantity and none.
            migrationBuilder.InsertData(
                table: "StockTrackingTypes",
                columns: new[] { "Id", "Code", "CreatedAt", "CreatedByUserId", "IsDeleted", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("7f162576-0291-499b-b893-c90d45c52b16"), "lot", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Por lote", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("b850ab42-e99c-4a5b-b5a5-6b9d330d085b"), "quantity", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Por quantidade", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("d7941425-0836-4613-a9a5-c8f676b26b16"), "none", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Sem controlo", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds nine screens. Only transportReceipt, eggEntry and eggTransport are active; the
            // template seed below also places the inactive supplierReceipt.
            migrationBuilder.InsertData(
                table: "TerminalScreens",
                columns: new[] { "Id", "Code", "CreatedAt", "CreatedByUserId", "IsActive", "IsDeleted", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("0b18c620-e3f0-4e1a-b309-42ef9f3d77a1"), "transportReceipt", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, true, false, "Recebimento de Transporte", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("17d7343b-9d23-4e6e-b00e-e05eaa99549c"), "supplierReceipt", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, false, "Receção de Mercadorias", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("2921e236-df13-4e63-8616-fa0445a7ec7e"), "eggsReceipt", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, false, "Receção de Ovos", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("3d978b09-8712-4455-a60f-33b68a96f170"), "shipping", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, false, "Expedição", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("50e3dfea-b4c4-4480-a2ff-922a7cb7081d"), "production", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, false, "Produção", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("56c11c77-bb1d-4123-b881-cb1e1f2fb8bf"), "packingMaterialTransport", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, false, "Transporte Mat. Embalamento", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("60fdc67f-8ea9-417c-b0ad-1869f18e2247"), "eggEntry", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, true, false, "Recolha de Ovos", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("8d83aac4-8d31-4746-b698-82b6dd770813"), "eggTransport", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, true, false, "Transporte de Ovos", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("c05e3783-2b82-4b9e-979e-3783739d5ae5"), "internalMovement", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, false, "Movimento Internos", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds two templates, one for the egg house and one for reception, whose screens come
            // next after the screens themselves exist.
            migrationBuilder.InsertData(
                table: "TerminalTemplates",
                columns: new[] { "Id", "CreatedAt", "CreatedByUserId", "IsDeleted", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("5e944651-7f4d-4056-90c0-8c169785d647"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Casa de Ovos", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("62c19c32-2549-4b68-86d2-91d15893dd24"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Receção", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds four terminal types: fixed, eggHouse, handheld and printServer. Their codes
            // are unique among live rows through the filtered index below.
            migrationBuilder.InsertData(
                table: "TerminalTypes",
                columns: new[] { "Id", "Code", "CreatedAt", "CreatedByUserId", "IsDeleted", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("310d05b5-0217-45f5-be41-1ad235537ea1"), "fixed", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Fixo", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("56bad1cd-1b3e-4741-9600-1c18ca391656"), "eggHouse", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Casa de Ovos", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("8156f882-e953-43e5-9f34-0f960b3f32c8"), "handheld", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "PDA", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("9aa0f7be-b667-4340-a392-d1ca54c9a2f7"), "printServer", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Servidor de Impressão", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds four categories: weight, unit, volume and length. Only the unit category gets
            // units in the UOM seed below.
            migrationBuilder.InsertData(
                table: "UOMCategories",
                columns: new[] { "Id", "CreatedAt", "CreatedByUserId", "IsDeleted", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("1f03779b-6231-4804-9c1e-b1425f84a273"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Peso", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("56151cc1-17d6-4ff6-8479-11dc57729551"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Unidade", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("79585997-a988-46cc-807e-9967bb800443"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Volume", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("9ccd3d01-f8f1-439e-af97-ec0ef3dbddb4"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Comprimento", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds one active administrator user under a fixed id. Its pin occupies a slot in the
            // filtered unique index on PinCode, so no other live user can be given the same pin.
            migrationBuilder.InsertData(
                table: "Users",
                columns: new[] { "Id", "Active", "CreatedAt", "CreatedByUserId", "Email", "IsDeleted", "Name", "Password", "PinCode", "UpdatedAt", "UpdatedByUserId", "Username" },
                values: new object[] { new Guid("c7befeb7-d748-4bf3-ab6d-bb17c196c350"), true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "admin@company.example", false, "Administrador", "<ADMIN_PASSWORD_HASH>", "000999", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "sa" });

            // Seeds the status sequence for ten of the eleven types, each with draft at SortOrder
            // 1 and open as IsInitial at 2. For the transport guide GT the trace is: draft 1, open
            // 2 (initial), in_transit 3 (moves stock out only), finished 4 (final, moves stock in
            // and out), canceled 5 (final, not editable, cancelable or selectable). Open moves
            // incoming for the requisition RF and outgoing for the customer order EC.
            migrationBuilder.InsertData(
                table: "DocumentTypeDocumentStatusMappings",
                columns: new[] { "Id", "AllowEdit", "CanBeCanceled", "CanBeSelected", "CreatedAt", "CreatedByUserId", "DocumentStatusId", "DocumentTypeId", "IsDeleted", "IsFinal", "IsInitial", "MovesIncoming", "MovesOutgoing", "MovesStockIn", "MovesStockOut", "SortOrder", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("0040b162-61d9-498f-bed1-870821dc46b1"), false, false, false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5d435218-b277-40f2-9d4d-97fe58008188"), new Guid("9a8d35a9-db03-4725-9e34-f01ff85d696d"), false, true, false, false, false, false, false, 5, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("0a439673-fc5d-4f6e-96e7-13277aeffced"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("8c23579a-fb30-40e4-96c7-151e05cb22a6"), new Guid("a1bfca22-4622-489a-8cd7-af398c983009"), false, false, false, false, false, false, false, 1, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("23d99898-5403-4820-8171-07f4886b62c5"), false, false, false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5d435218-b277-40f2-9d4d-97fe58008188"), new Guid("705915e7-5ee3-485d-9efb-f2856df97ce8"), false, true, false, false, false, false, false, 4, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("25b091a3-1b89-417d-81cd-dfb8e7ccd9fc"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("8c23579a-fb30-40e4-96c7-151e05cb22a6"), new Guid("36ee2dce-beb4-434a-89d7-921cadf8aed2"), false, false, false, false, false, false, false, 1, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("267f3173-6a7c-4175-8088-f9b3cf0303cb"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("8c23579a-fb30-40e4-96c7-151e05cb22a6"), new Guid("494c21e5-a289-430d-9c6b-cc152906fe3d"), false, false, false, false, false, false, false, 1, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("2be47420-4a45-45d8-8749-b4491bd36b70"), false, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("05d014b8-ca90-4b98-8a24-eb972eef0bbc"), new Guid("6d064491-dd82-4862-9c67-f84323ae71ee"), false, true, false, false, false, true, true, 4, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("32146221-f4b1-47ed-aba4-5428f520b510"), false, false, false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5d435218-b277-40f2-9d4d-97fe58008188"), new Guid("5b6c87dd-55c7-49f3-a0ce-b2131d09a190"), false, true, false, false, false, false, false, 4, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("327ae01d-bdac-40e5-818c-03866fc9e3b8"), false, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("05d014b8-ca90-4b98-8a24-eb972eef0bbc"), new Guid("a1bfca22-4622-489a-8cd7-af398c983009"), false, true, false, false, false, true, true, 4, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("3e86a9bd-cec1-4717-b3f7-e46670290390"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("8c23579a-fb30-40e4-96c7-151e05cb22a6"), new Guid("fde930e4-bcf3-4fc7-a366-103db4b4b355"), false, false, false, false, false, false, false, 1, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("3ffdad55-bacf-43ca-bcb9-246cb40ca5e7"), false, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("05d014b8-ca90-4b98-8a24-eb972eef0bbc"), new Guid("5b6c87dd-55c7-49f3-a0ce-b2131d09a190"), false, true, false, false, false, true, true, 3, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("4d490251-39d7-4dc1-9b7a-b379b0b65d2d"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("88024af3-02ef-4fed-a2bb-aced6d21d6a6"), new Guid("4764d6a9-0999-444c-848a-c75010728f35"), false, false, true, true, false, false, false, 2, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("5deca531-f4dd-462d-be43-d639df4f3c3c"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("88024af3-02ef-4fed-a2bb-aced6d21d6a6"), new Guid("e5a5d53f-970e-409c-acfc-e72876b2bf35"), false, false, true, false, false, false, false, 2, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("628827d6-c23c-4a57-a8e3-fb1cbcb29291"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("8c23579a-fb30-40e4-96c7-151e05cb22a6"), new Guid("705915e7-5ee3-485d-9efb-f2856df97ce8"), false, false, false, false, false, false, false, 1, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("628a9c15-527d-4ff0-9102-99e69eebc110"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("88024af3-02ef-4fed-a2bb-aced6d21d6a6"), new Guid("fde930e4-bcf3-4fc7-a366-103db4b4b355"), false, false, true, false, false, false, false, 2, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("65ce370d-8514-46a7-9637-166d28958011"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("8c23579a-fb30-40e4-96c7-151e05cb22a6"), new Guid("9a8d35a9-db03-4725-9e34-f01ff85d696d"), false, false, false, false, false, false, false, 1, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("6d44f878-b2da-4a21-bd45-6e43dbdd912b"), false, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("05d014b8-ca90-4b98-8a24-eb972eef0bbc"), new Guid("fde930e4-bcf3-4fc7-a366-103db4b4b355"), false, true, false, false, false, true, true, 3, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("773c900d-85c1-4389-bc7f-54637dd0e183"), false, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("05d014b8-ca90-4b98-8a24-eb972eef0bbc"), new Guid("4764d6a9-0999-444c-848a-c75010728f35"), false, true, false, false, false, true, true, 3, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("7dfac735-cfd8-4ea3-985c-c2d8d9067e7c"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("8c23579a-fb30-40e4-96c7-151e05cb22a6"), new Guid("6d064491-dd82-4862-9c67-f84323ae71ee"), false, false, false, false, false, false, false, 1, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("80549705-4dbb-4377-b6b5-635225c4e4eb"), false, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("05d014b8-ca90-4b98-8a24-eb972eef0bbc"), new Guid("9a8d35a9-db03-4725-9e34-f01ff85d696d"), false, true, false, false, false, true, true, 4, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("81562262-1746-4776-b21b-b28d642b1630"), false, false, false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5d435218-b277-40f2-9d4d-97fe58008188"), new Guid("e5a5d53f-970e-409c-acfc-e72876b2bf35"), false, true, false, false, false, false, false, 5, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("81970879-2dca-4798-9aad-e3e51d2558c6"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("8c23579a-fb30-40e4-96c7-151e05cb22a6"), new Guid("5b6c87dd-55c7-49f3-a0ce-b2131d09a190"), false, false, false, false, false, false, false, 1, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("8646ed3a-0c23-4859-a223-118caee8f12f"), false, false, false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5d435218-b277-40f2-9d4d-97fe58008188"), new Guid("a1bfca22-4622-489a-8cd7-af398c983009"), false, true, false, false, false, false, false, 5, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("8a566abc-bb9e-447b-b89f-6eb69cc0dbdc"), false, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("ba9abdb2-f8fb-48b9-85d6-8df26a3c8d24"), new Guid("a1bfca22-4622-489a-8cd7-af398c983009"), false, false, false, false, false, true, true, 3, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("9853f953-9bd0-45f4-a8c6-7c1b4245bb7c"), false, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("05d014b8-ca90-4b98-8a24-eb972eef0bbc"), new Guid("e5a5d53f-970e-409c-acfc-e72876b2bf35"), false, true, false, false, false, true, true, 4, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("9cbf5303-331c-48de-9a58-9d6789ed8746"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("479c4560-9487-4c6c-9ed2-ccd2d29018dc"), new Guid("e5a5d53f-970e-409c-acfc-e72876b2bf35"), false, false, false, false, false, false, false, 3, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("a08a0d29-cadb-4c3a-8fbf-0850d54484b6"), false, false, false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5d435218-b277-40f2-9d4d-97fe58008188"), new Guid("494c21e5-a289-430d-9c6b-cc152906fe3d"), false, true, false, false, false, false, false, 4, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("b41c6030-8e56-4126-ad23-52216eb23ffa"), false, false, false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5d435218-b277-40f2-9d4d-97fe58008188"), new Guid("36ee2dce-beb4-434a-89d7-921cadf8aed2"), false, true, false, false, false, false, false, 4, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("b698f60b-3723-4be6-9851-f0452d5d4ba8"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("88024af3-02ef-4fed-a2bb-aced6d21d6a6"), new Guid("9a8d35a9-db03-4725-9e34-f01ff85d696d"), false, false, true, false, false, false, false, 2, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("b6c88e6f-3176-4f4e-9668-a092a4cdad43"), false, false, false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5d435218-b277-40f2-9d4d-97fe58008188"), new Guid("4764d6a9-0999-444c-848a-c75010728f35"), false, true, false, false, false, false, false, 4, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("b9d901a2-84a3-4d4c-880e-2a77d9e3f85a"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("88024af3-02ef-4fed-a2bb-aced6d21d6a6"), new Guid("705915e7-5ee3-485d-9efb-f2856df97ce8"), false, false, true, false, false, false, false, 2, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("be6af2e7-e78e-43f0-8fde-9475af062248"), false, true, false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("00e19279-ed4f-48aa-a1fb-0788f65a3ead"), new Guid("6d064491-dd82-4862-9c67-f84323ae71ee"), false, false, false, false, false, true, true, 3, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("c0a31fb6-75ed-462e-b14f-19457b7538af"), false, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("05d014b8-ca90-4b98-8a24-eb972eef0bbc"), new Guid("705915e7-5ee3-485d-9efb-f2856df97ce8"), false, true, false, false, false, true, true, 3, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("c11b9932-3625-4665-82e4-57873c160287"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("88024af3-02ef-4fed-a2bb-aced6d21d6a6"), new Guid("494c21e5-a289-430d-9c6b-cc152906fe3d"), false, false, true, false, false, false, false, 2, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("c4ecf31f-7e4d-44a6-870a-b497d16b2765"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("88024af3-02ef-4fed-a2bb-aced6d21d6a6"), new Guid("a1bfca22-4622-489a-8cd7-af398c983009"), false, false, true, false, true, false, false, 2, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("c5448e7f-4649-40b3-a210-0a8803d8d748"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("88024af3-02ef-4fed-a2bb-aced6d21d6a6"), new Guid("5b6c87dd-55c7-49f3-a0ce-b2131d09a190"), false, false, true, false, false, false, false, 2, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("d7ff7c16-420e-430c-9d5f-ca478c3097eb"), false, false, false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5d435218-b277-40f2-9d4d-97fe58008188"), new Guid("6d064491-dd82-4862-9c67-f84323ae71ee"), false, true, false, false, false, false, false, 5, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("decbd855-f2ac-4755-89ca-c8f3ca544661"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("88024af3-02ef-4fed-a2bb-aced6d21d6a6"), new Guid("36ee2dce-beb4-434a-89d7-921cadf8aed2"), false, false, true, false, false, false, false, 2, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("dfa64e93-13ed-41bd-8774-bcb1da559c88"), false, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("05d014b8-ca90-4b98-8a24-eb972eef0bbc"), new Guid("494c21e5-a289-430d-9c6b-cc152906fe3d"), false, true, false, false, false, true, true, 3, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("e408bb6d-0602-46dd-acad-b9a4eb1465ce"), false, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("05d014b8-ca90-4b98-8a24-eb972eef0bbc"), new Guid("36ee2dce-beb4-434a-89d7-921cadf8aed2"), false, true, false, false, false, true, true, 3, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("e8ecf646-440b-425b-8964-d71e085a8f32"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("8c23579a-fb30-40e4-96c7-151e05cb22a6"), new Guid("e5a5d53f-970e-409c-acfc-e72876b2bf35"), false, false, false, false, false, false, false, 1, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("e98c1732-91d2-42cb-a1d4-2e741ca6d00d"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("8c23579a-fb30-40e4-96c7-151e05cb22a6"), new Guid("4764d6a9-0999-444c-848a-c75010728f35"), false, false, false, false, false, false, false, 1, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("efbf0a12-7173-41ac-81b9-c2c80f2c0e49"), false, false, false, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5d435218-b277-40f2-9d4d-97fe58008188"), new Guid("fde930e4-bcf3-4fc7-a366-103db4b4b355"), false, true, false, false, false, false, false, 4, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("f557dc8a-bc0c-4bea-bf05-5f1d220d53fd"), true, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("88024af3-02ef-4fed-a2bb-aced6d21d6a6"), new Guid("6d064491-dd82-4862-9c67-f84323ae71ee"), false, false, true, false, false, false, false, 2, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("fe1e1e71-b3af-4811-a8ce-a8f898889a12"), false, true, true, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("178a7bde-1ff8-40ca-aa2e-685412159003"), new Guid("9a8d35a9-db03-4725-9e34-f01ff85d696d"), false, false, false, false, false, false, true, 3, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds one virtual location coded PRODUCTION of the warehouse type, with no parent,
            // allowed to receive eggs, store finished products and supply production components.
            migrationBuilder.InsertData(
                table: "Locations",
                columns: new[] { "Id", "Active", "Address", "CanReceiveEggs", "CanStoreFinishedProducts", "CanSupplyProductionComponents", "City", "Code", "CountryId", "CreatedAt", "CreatedByUserId", "EggProducerCode", "IsDeleted", "IsVirtual", "Name", "PackingCentreCode", "ParentId", "PostalCode", "TypeId", "UpdatedAt", "UpdatedByUserId" },
                values: new object[] { new Guid("cf23bb1b-da20-4031-9cca-6b95a7a713a6"), true, "", true, true, true, "", "PRODUCTION", null, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "", false, true, "Produção", "", null, "", new Guid("12f4180f-9b24-4907-a56e-e5497ac639ce"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null });

            // Orders the seeded screens: the reception template shows transportReceipt at 0 then
            // supplierReceipt at 1, and the egg house template eggEntry at 0 then eggTransport at
            // 1.
            migrationBuilder.InsertData(
                table: "TerminalTemplateScreens",
                columns: new[] { "Id", "CreatedAt", "CreatedByUserId", "IsDeleted", "SortOrder", "TerminalScreenId", "TerminalTemplateId", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("0cbfe9e6-7184-41ac-8d09-fa74cb08b150"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, 1, new Guid("17d7343b-9d23-4e6e-b00e-e05eaa99549c"), new Guid("62c19c32-2549-4b68-86d2-91d15893dd24"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("402234e3-91fd-4eb7-ad95-29106230e5d0"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, 1, new Guid("8d83aac4-8d31-4746-b698-82b6dd770813"), new Guid("5e944651-7f4d-4056-90c0-8c169785d647"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("82e95e51-aaf7-400f-93b2-5a6acced1902"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, 0, new Guid("0b18c620-e3f0-4e1a-b309-42ef9f3d77a1"), new Guid("62c19c32-2549-4b68-86d2-91d15893dd24"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("f72805af-3fdc-4916-9c6e-567b8519f903"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, 0, new Guid("60fdc67f-8ea9-417c-b0ad-1869f18e2247"), new Guid("5e944651-7f4d-4056-90c0-8c169785d647"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // Seeds five count units in the Unidade category. un is the reference unit with factor
            // 1, and dz 12, 1/2 dz 6, dezena 10 and 1,5 dz 18 are multiples of it; converting 2 of
            // 1,5 dz to the reference unit gives 2 × 18 = 36 un.
            migrationBuilder.InsertData(
                table: "UOMs",
                columns: new[] { "Id", "Abbreviation", "Active", "CategoryId", "CreatedAt", "CreatedByUserId", "Factor", "IsDeleted", "IsReferenceUnit", "Name", "UpdatedAt", "UpdatedByUserId" },
                values: new object[,]
                {
                    { new Guid("4f36f3fe-f2b6-4e92-8e3f-cce7c21c05d1"), "un", true, new Guid("56151cc1-17d6-4ff6-8479-11dc57729551"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, 1.0, false, true, "Unidade", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("671e777c-2576-4667-97ce-a6e16af0f923"), "dz", true, new Guid("56151cc1-17d6-4ff6-8479-11dc57729551"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, 12.0, false, false, "Dúzia", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("6815bb44-2852-400a-8c3c-46d6810dccfd"), "1/2 dz", true, new Guid("56151cc1-17d6-4ff6-8479-11dc57729551"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, 6.0, false, false, "Meia Dúzia", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("ba0d7698-833c-4ec6-9ff3-d4264c78de83"), "dezena", true, new Guid("56151cc1-17d6-4ff6-8479-11dc57729551"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, 10.0, false, false, "Dezena", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null },
                    { new Guid("fb33e927-0821-4c87-b1f5-6b0793bce792"), "1,5 dz", true, new Guid("56151cc1-17d6-4ff6-8479-11dc57729551"), new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, 18.0, false, false, "Dúzia e Meia", new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null }
                });

            // The IsDeleted index on each table lets reads that skip soft-deleted rows filter
            // without scanning the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_ActivityStatuses_IsDeleted",
                table: "ActivityStatuses",
                column: "IsDeleted");

            // The UpdatedAt index on each table lets change-time queries, such as the
            // updated-since and last-updated methods the service interfaces declare, avoid a full
            // scan.
            migrationBuilder.CreateIndex(
                name: "IX_ActivityStatuses_UpdatedAt",
                table: "ActivityStatuses",
                column: "UpdatedAt");

            // SQLite does not index foreign-key columns on its own; this index keeps loading a
            // BOM's lines, and the cascade when a BOM is deleted, from scanning BOMLines.
            migrationBuilder.CreateIndex(
                name: "IX_BOMLines_BOMId",
                table: "BOMLines",
                column: "BOMId");

            migrationBuilder.CreateIndex(
                name: "IX_BOMLines_IsDeleted",
                table: "BOMLines",
                column: "IsDeleted");

            // Supports the NoAction check when a product is deleted, which must find any BOM line
            // still naming it.
            migrationBuilder.CreateIndex(
                name: "IX_BOMLines_ProductId",
                table: "BOMLines",
                column: "ProductId");

            // Supports the NoAction check on UOM deletion for BOM lines.
            migrationBuilder.CreateIndex(
                name: "IX_BOMLines_UOMId",
                table: "BOMLines",
                column: "UOMId");

            migrationBuilder.CreateIndex(
                name: "IX_BOMLines_UpdatedAt",
                table: "BOMLines",
                column: "UpdatedAt");

            // Supports the NoAction check when an activity status is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_BOMs_ActivityStatusId",
                table: "BOMs",
                column: "ActivityStatusId");

            migrationBuilder.CreateIndex(
                name: "IX_BOMs_IsDeleted",
                table: "BOMs",
                column: "IsDeleted");

            // Serves finding a product's BOMs and the check on product deletion.
            migrationBuilder.CreateIndex(
                name: "IX_BOMs_ProductId",
                table: "BOMs",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_BOMs_UpdatedAt",
                table: "BOMs",
                column: "UpdatedAt");

            // Serves the check when a country is deleted; the company table holds very few rows.
            migrationBuilder.CreateIndex(
                name: "IX_Company_CountryId",
                table: "Company",
                column: "CountryId");

            migrationBuilder.CreateIndex(
                name: "IX_Company_IsDeleted",
                table: "Company",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Company_UpdatedAt",
                table: "Company",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Countries_IsDeleted",
                table: "Countries",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Countries_UpdatedAt",
                table: "Countries",
                column: "UpdatedAt");

            // Customer codes are unique only among rows with IsDeleted 0. A soft-deleted
            // customer's code becomes free again, and a second live customer with the same code is
            // rejected.
            migrationBuilder.CreateIndex(
                name: "IX_Customers_Code",
                table: "Customers",
                column: "Code",
                unique: true,
                filter: "IsDeleted = 0");

            // Supports the country NoAction check for customers.
            migrationBuilder.CreateIndex(
                name: "IX_Customers_CountryId",
                table: "Customers",
                column: "CountryId");

            migrationBuilder.CreateIndex(
                name: "IX_Customers_IsDeleted",
                table: "Customers",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Customers_UpdatedAt",
                table: "Customers",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_CustomerShippingAddresss_CountryId",
                table: "CustomerShippingAddresss",
                column: "CountryId");

            // Serves loading a customer's shipping addresses and the cascade on customer deletion.
            migrationBuilder.CreateIndex(
                name: "IX_CustomerShippingAddresss_CustomerId",
                table: "CustomerShippingAddresss",
                column: "CustomerId");

            migrationBuilder.CreateIndex(
                name: "IX_CustomerShippingAddresss_IsDeleted",
                table: "CustomerShippingAddresss",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_CustomerShippingAddresss_UpdatedAt",
                table: "CustomerShippingAddresss",
                column: "UpdatedAt");

            // Handling unit lookups on allocations, destination side.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_DestinationHandlingUnitId",
                table: "DocumentLineAllocations",
                column: "DestinationHandlingUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_DestinationLocationId",
                table: "DocumentLineAllocations",
                column: "DestinationLocationId");

            // Serves reading all allocations of a document and the NoAction check when a document
            // is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_DocumentId",
                table: "DocumentLineAllocations",
                column: "DocumentId");

            // Serves the cascade from DocumentLines, which must find every allocation of a deleted
            // line.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_DocumentLineId",
                table: "DocumentLineAllocations",
                column: "DocumentLineId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_IsDeleted",
                table: "DocumentLineAllocations",
                column: "IsDeleted");

            // Serves tracing a lot through document line allocations.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_LotId",
                table: "DocumentLineAllocations",
                column: "LotId");

            // Handling unit lookups on allocations, origin side.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_OriginHandlingUnitId",
                table: "DocumentLineAllocations",
                column: "OriginHandlingUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_OriginLocationId",
                table: "DocumentLineAllocations",
                column: "OriginLocationId");

            // Serves product-based stock reads over allocations and the check on product deletion.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_ProductId",
                table: "DocumentLineAllocations",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_ProductPackagingId",
                table: "DocumentLineAllocations",
                column: "ProductPackagingId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_UOMId",
                table: "DocumentLineAllocations",
                column: "UOMId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_UpdatedAt",
                table: "DocumentLineAllocations",
                column: "UpdatedAt");

            // Serves loading a document's lines and the NoAction check on document deletion.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentLines_DocumentId",
                table: "DocumentLines",
                column: "DocumentId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLines_IsDeleted",
                table: "DocumentLines",
                column: "IsDeleted");

            // Serves the SetNull action, which must find every line derived from a deleted origin
            // line.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentLines_OriginDocumentLineId",
                table: "DocumentLines",
                column: "OriginDocumentLineId");

            // Serves the SetNull action on product deletion for lines.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentLines_ProductId",
                table: "DocumentLines",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLines_ProductPackagingId",
                table: "DocumentLines",
                column: "ProductPackagingId");

            // Serves the SetNull action on UOM deletion for lines.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentLines_UOMId",
                table: "DocumentLines",
                column: "UOMId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLines_UpdatedAt",
                table: "DocumentLines",
                column: "UpdatedAt");

            // Serves the check when a BOM is deleted while documents name it.
            migrationBuilder.CreateIndex(
                name: "IX_Documents_BOMId",
                table: "Documents",
                column: "BOMId");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_CustomerId",
                table: "Documents",
                column: "CustomerId");

            // Serves date filters such as GetAllOfTypeAndDate in IDocumentService.
            migrationBuilder.CreateIndex(
                name: "IX_Documents_Date",
                table: "Documents",
                column: "Date");

            // Serves destination filters such as GetAllOfTypeDateAndDestinationLocation.
            migrationBuilder.CreateIndex(
                name: "IX_Documents_DestinationLocationId",
                table: "Documents",
                column: "DestinationLocationId");

            // Serves filtering documents by current status.
            migrationBuilder.CreateIndex(
                name: "IX_Documents_DocumentStatusId",
                table: "Documents",
                column: "DocumentStatusId");

            // Serves the many reads that start from a document type, such as GetAllOfType.
            migrationBuilder.CreateIndex(
                name: "IX_Documents_DocumentTypeId",
                table: "Documents",
                column: "DocumentTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_DriverId",
                table: "Documents",
                column: "DriverId");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_IsDeleted",
                table: "Documents",
                column: "IsDeleted");

            // Serves number-ordered reads; the index is not unique, so numbers are not kept
            // distinct by the database.
            migrationBuilder.CreateIndex(
                name: "IX_Documents_Number",
                table: "Documents",
                column: "Number");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_OriginLocationId",
                table: "Documents",
                column: "OriginLocationId");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_ProductId",
                table: "Documents",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_ProductionLotId",
                table: "Documents",
                column: "ProductionLotId");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_ProductPackagingId",
                table: "Documents",
                column: "ProductPackagingId");

            // Serves looking a document up by the document it is related to.
            migrationBuilder.CreateIndex(
                name: "IX_Documents_RelatedDocumentId",
                table: "Documents",
                column: "RelatedDocumentId");

            // Serves reads by series, which most IDocumentService methods take.
            migrationBuilder.CreateIndex(
                name: "IX_Documents_SeriesId",
                table: "Documents",
                column: "SeriesId");

            // Serves supplier filters such as GetAllOfTypeSeriesAndSupplier.
            migrationBuilder.CreateIndex(
                name: "IX_Documents_SupplierId",
                table: "Documents",
                column: "SupplierId");

            // Serves GetLastUpdatedAtAsync and GetUpdatedSinceAsync in IDocumentService, which
            // read UpdatedAt.
            migrationBuilder.CreateIndex(
                name: "IX_Documents_UpdatedAt",
                table: "Documents",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_VehicleId",
                table: "Documents",
                column: "VehicleId");

            // Serves reading a document's status history and the cascade on document deletion.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentStatusChanges_DocumentId",
                table: "DocumentStatusChanges",
                column: "DocumentId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentStatusChanges_IsDeleted",
                table: "DocumentStatusChanges",
                column: "IsDeleted");

            // Serves the check when a status still named as a new status is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentStatusChanges_NewDocumentStatusId",
                table: "DocumentStatusChanges",
                column: "NewDocumentStatusId");

            // Serves the check for the old-status side.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentStatusChanges_OldDocumentStatusId",
                table: "DocumentStatusChanges",
                column: "OldDocumentStatusId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentStatusChanges_UpdatedAt",
                table: "DocumentStatusChanges",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentStatuses_IsDeleted",
                table: "DocumentStatuses",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentStatuses_UpdatedAt",
                table: "DocumentStatuses",
                column: "UpdatedAt");

            // Serves the check on status deletion for mappings.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentTypeDocumentStatusMappings_DocumentStatusId",
                table: "DocumentTypeDocumentStatusMappings",
                column: "DocumentStatusId");

            // Serves loading all status mappings for one document type.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentTypeDocumentStatusMappings_DocumentTypeId",
                table: "DocumentTypeDocumentStatusMappings",
                column: "DocumentTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentTypeDocumentStatusMappings_IsDeleted",
                table: "DocumentTypeDocumentStatusMappings",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentTypeDocumentStatusMappings_UpdatedAt",
                table: "DocumentTypeDocumentStatusMappings",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentTypes_IsDeleted",
                table: "DocumentTypes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentTypes_UpdatedAt",
                table: "DocumentTypes",
                column: "UpdatedAt");

            // Serves finding a driver by employee and the check on employee deletion.
            migrationBuilder.CreateIndex(
                name: "IX_Drivers_EmployeeId",
                table: "Drivers",
                column: "EmployeeId");

            migrationBuilder.CreateIndex(
                name: "IX_Drivers_IsDeleted",
                table: "Drivers",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Drivers_UpdatedAt",
                table: "Drivers",
                column: "UpdatedAt");

            // Serves finding drivers of a vehicle and the check on vehicle deletion.
            migrationBuilder.CreateIndex(
                name: "IX_Drivers_VehicleId",
                table: "Drivers",
                column: "VehicleId");

            migrationBuilder.CreateIndex(
                name: "IX_EggDefects_IsDeleted",
                table: "EggDefects",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_EggDefects_UpdatedAt",
                table: "EggDefects",
                column: "UpdatedAt");

            // Serves the cascade from EggGraders and reading a grader's laying houses.
            migrationBuilder.CreateIndex(
                name: "IX_EggGraderLayingHouses_EggGraderId",
                table: "EggGraderLayingHouses",
                column: "EggGraderId");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraderLayingHouses_IsDeleted",
                table: "EggGraderLayingHouses",
                column: "IsDeleted");

            // Serves the cascade from Locations for these links.
            migrationBuilder.CreateIndex(
                name: "IX_EggGraderLayingHouses_LocationId",
                table: "EggGraderLayingHouses",
                column: "LocationId");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraderLayingHouses_UpdatedAt",
                table: "EggGraderLayingHouses",
                column: "UpdatedAt");

            // Serves GetByEggGraderIdAsync in IEggGraderProductionSystemMappingService and the
            // cascade from the grader.
            migrationBuilder.CreateIndex(
                name: "IX_EggGraderProductionSystemMappings_EggGraderId",
                table: "EggGraderProductionSystemMappings",
                column: "EggGraderId");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraderProductionSystemMappings_EggProductionSystemId",
                table: "EggGraderProductionSystemMappings",
                column: "EggProductionSystemId");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraderProductionSystemMappings_IsDeleted",
                table: "EggGraderProductionSystemMappings",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraderProductionSystemMappings_UpdatedAt",
                table: "EggGraderProductionSystemMappings",
                column: "UpdatedAt");

            // Serves the cascade from the grader for product mappings.
            migrationBuilder.CreateIndex(
                name: "IX_EggGraderProductMappings_EggGraderId",
                table: "EggGraderProductMappings",
                column: "EggGraderId");

            // Serves the check when a grader product is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_EggGraderProductMappings_EggGraderProductId",
                table: "EggGraderProductMappings",
                column: "EggGraderProductId");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraderProductMappings_IsDeleted",
                table: "EggGraderProductMappings",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraderProductMappings_ProductId",
                table: "EggGraderProductMappings",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraderProductMappings_UpdatedAt",
                table: "EggGraderProductMappings",
                column: "UpdatedAt");

            // Serves GetByEggGraderIdAsync in IEggGraderProductService and the cascade from the
            // grader.
            migrationBuilder.CreateIndex(
                name: "IX_EggGraderProducts_EggGraderId",
                table: "EggGraderProducts",
                column: "EggGraderId");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraderProducts_IsDeleted",
                table: "EggGraderProducts",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraderProducts_UpdatedAt",
                table: "EggGraderProducts",
                column: "UpdatedAt");

            // Serves the check on grader type deletion.
            migrationBuilder.CreateIndex(
                name: "IX_EggGraders_EggGraderTypeId",
                table: "EggGraders",
                column: "EggGraderTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraders_IsDeleted",
                table: "EggGraders",
                column: "IsDeleted");

            // Serves finding graders in a location and the check on location deletion.
            migrationBuilder.CreateIndex(
                name: "IX_EggGraders_LocationId",
                table: "EggGraders",
                column: "LocationId");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraders_UpdatedAt",
                table: "EggGraders",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraderTypes_IsDeleted",
                table: "EggGraderTypes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraderTypes_UpdatedAt",
                table: "EggGraderTypes",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_EggGrades_IsDeleted",
                table: "EggGrades",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_EggGrades_UpdatedAt",
                table: "EggGrades",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_EggProductionSystems_IsDeleted",
                table: "EggProductionSystems",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_EggProductionSystems_UpdatedAt",
                table: "EggProductionSystems",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_EggSizes_IsDeleted",
                table: "EggSizes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_EggSizes_UpdatedAt",
                table: "EggSizes",
                column: "UpdatedAt");

            // Employee codes are unique among live employees, matching the single result
            // FindByCodeAsync in IEmployeeService returns.
            migrationBuilder.CreateIndex(
                name: "IX_Employees_Code",
                table: "Employees",
                column: "Code",
                unique: true,
                filter: "IsDeleted = 0");

            migrationBuilder.CreateIndex(
                name: "IX_Employees_IsDeleted",
                table: "Employees",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Employees_UpdatedAt",
                table: "Employees",
                column: "UpdatedAt");

            // At most one live employee per user. Employees with a null UserId are not
            // constrained, since SQLite treats nulls as distinct in a unique index.
            migrationBuilder.CreateIndex(
                name: "IX_Employees_UserId",
                table: "Employees",
                column: "UserId",
                unique: true,
                filter: "IsDeleted = 0");

            // Serves loading a handling unit's contents and the check on unit deletion.
            migrationBuilder.CreateIndex(
                name: "IX_HandlingUnitProducts_HandlingUnitId",
                table: "HandlingUnitProducts",
                column: "HandlingUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_HandlingUnitProducts_IsDeleted",
                table: "HandlingUnitProducts",
                column: "IsDeleted");

            // Serves product stock reads over handling unit contents.
            migrationBuilder.CreateIndex(
                name: "IX_HandlingUnitProducts_ProductId",
                table: "HandlingUnitProducts",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_HandlingUnitProducts_UOMId",
                table: "HandlingUnitProducts",
                column: "UOMId");

            migrationBuilder.CreateIndex(
                name: "IX_HandlingUnitProducts_UpdatedAt",
                table: "HandlingUnitProducts",
                column: "UpdatedAt");

            // Serves the check on handling unit type deletion.
            migrationBuilder.CreateIndex(
                name: "IX_HandlingUnits_HandlingUnitTypeId",
                table: "HandlingUnits",
                column: "HandlingUnitTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_HandlingUnits_IsDeleted",
                table: "HandlingUnits",
                column: "IsDeleted");

            // Serves reads by series, such as finding the last counter in a series.
            migrationBuilder.CreateIndex(
                name: "IX_HandlingUnits_SeriesId",
                table: "HandlingUnits",
                column: "SeriesId");

            migrationBuilder.CreateIndex(
                name: "IX_HandlingUnits_UpdatedAt",
                table: "HandlingUnits",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_HandlingUnitTypes_IsDeleted",
                table: "HandlingUnitTypes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_HandlingUnitTypes_UpdatedAt",
                table: "HandlingUnitTypes",
                column: "UpdatedAt");

            // Serves the country check for locations.
            migrationBuilder.CreateIndex(
                name: "IX_Locations_CountryId",
                table: "Locations",
                column: "CountryId");

            migrationBuilder.CreateIndex(
                name: "IX_Locations_IsDeleted",
                table: "Locations",
                column: "IsDeleted");

            // Serves walking the location tree downwards and the self-reference check when a
            // parent is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Locations_ParentId",
                table: "Locations",
                column: "ParentId");

            // Serves filtering locations by type, for example through a LocationFilter.
            migrationBuilder.CreateIndex(
                name: "IX_Locations_TypeId",
                table: "Locations",
                column: "TypeId");

            migrationBuilder.CreateIndex(
                name: "IX_Locations_UpdatedAt",
                table: "Locations",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_LocationTypes_IsDeleted",
                table: "LocationTypes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_LocationTypes_UpdatedAt",
                table: "LocationTypes",
                column: "UpdatedAt");

            // Serves the check on production system deletion for lots.
            migrationBuilder.CreateIndex(
                name: "IX_Lots_EggProductionSystemId",
                table: "Lots",
                column: "EggProductionSystemId");

            migrationBuilder.CreateIndex(
                name: "IX_Lots_IsDeleted",
                table: "Lots",
                column: "IsDeleted");

            // Serves the check on lot type deletion.
            migrationBuilder.CreateIndex(
                name: "IX_Lots_LotTypeId",
                table: "Lots",
                column: "LotTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_Lots_PackingCenterLocationId",
                table: "Lots",
                column: "PackingCenterLocationId");

            // Serves reads of a product's lots; the unique index below also starts with ProductId.
            migrationBuilder.CreateIndex(
                name: "IX_Lots_ProductId",
                table: "Lots",
                column: "ProductId");

            // A lot code is unique per product among live lots: product P may have only one live
            // lot coded L1, while product Q may have its own L1. Soft-deleting a lot frees its
            // code for that product again.
            migrationBuilder.CreateIndex(
                name: "IX_Lots_ProductId_Code",
                table: "Lots",
                columns: new[] { "ProductId", "Code" },
                unique: true,
                filter: "IsDeleted = 0");

            // Serves filtering lots by series.
            migrationBuilder.CreateIndex(
                name: "IX_Lots_SeriesId",
                table: "Lots",
                column: "SeriesId");

            // Serves grouping lots under a trade lot.
            migrationBuilder.CreateIndex(
                name: "IX_Lots_TradeLotId",
                table: "Lots",
                column: "TradeLotId");

            migrationBuilder.CreateIndex(
                name: "IX_Lots_UpdatedAt",
                table: "Lots",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_LotTypes_IsDeleted",
                table: "LotTypes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_LotTypes_UpdatedAt",
                table: "LotTypes",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_DestinationHandlingUnitId",
                table: "PackagingMaterialAllocations",
                column: "DestinationHandlingUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_DestinationLocationId",
                table: "PackagingMaterialAllocations",
                column: "DestinationLocationId");

            // Serves reading a document's packaging material allocations and the check on document
            // deletion.
            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_DocumentId",
                table: "PackagingMaterialAllocations",
                column: "DocumentId");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_IsDeleted",
                table: "PackagingMaterialAllocations",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_LotId",
                table: "PackagingMaterialAllocations",
                column: "LotId");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_OriginHandlingUnitId",
                table: "PackagingMaterialAllocations",
                column: "OriginHandlingUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_OriginLocationId",
                table: "PackagingMaterialAllocations",
                column: "OriginLocationId");

            // Serves the check when a pack spec is deleted while allocations name it.
            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_PackSpecId",
                table: "PackagingMaterialAllocations",
                column: "PackSpecId");

            // Serves the check on pack spec material deletion.
            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_PackSpecMaterialId",
                table: "PackagingMaterialAllocations",
                column: "PackSpecMaterialId");

            // Serves product-based reads over packaging allocations.
            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_ProductId",
                table: "PackagingMaterialAllocations",
                column: "ProductId");

            // Serves the UOM cascade for packaging allocations.
            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_UOMId",
                table: "PackagingMaterialAllocations",
                column: "UOMId");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_UpdatedAt",
                table: "PackagingMaterialAllocations",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecLevels_IsDeleted",
                table: "PackSpecLevels",
                column: "IsDeleted");

            // Serves GetByPackSpecIdAsync in IPackSpecLevelService and the check on pack spec
            // deletion.
            migrationBuilder.CreateIndex(
                name: "IX_PackSpecLevels_PackSpecId",
                table: "PackSpecLevels",
                column: "PackSpecId");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecLevels_UpdatedAt",
                table: "PackSpecLevels",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecMaterials_IsDeleted",
                table: "PackSpecMaterials",
                column: "IsDeleted");

            // Serves loading a level's materials.
            migrationBuilder.CreateIndex(
                name: "IX_PackSpecMaterials_PackSpecLevelId",
                table: "PackSpecMaterials",
                column: "PackSpecLevelId");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecMaterials_ProductId",
                table: "PackSpecMaterials",
                column: "ProductId");

            // Serves the check on deletion of a product used as a separator.
            migrationBuilder.CreateIndex(
                name: "IX_PackSpecMaterials_SeparatorProductId",
                table: "PackSpecMaterials",
                column: "SeparatorProductId");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecMaterials_SeparatorUOMId",
                table: "PackSpecMaterials",
                column: "SeparatorUOMId");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecMaterials_UOMId",
                table: "PackSpecMaterials",
                column: "UOMId");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecMaterials_UpdatedAt",
                table: "PackSpecMaterials",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecOperationTypes_IsDeleted",
                table: "PackSpecOperationTypes",
                column: "IsDeleted");

            // Serves reading a pack spec's operation types.
            migrationBuilder.CreateIndex(
                name: "IX_PackSpecOperationTypes_PackSpecId",
                table: "PackSpecOperationTypes",
                column: "PackSpecId");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecOperationTypes_UpdatedAt",
                table: "PackSpecOperationTypes",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecProducts_IsDeleted",
                table: "PackSpecProducts",
                column: "IsDeleted");

            // Serves reading a pack spec's products.
            migrationBuilder.CreateIndex(
                name: "IX_PackSpecProducts_PackSpecId",
                table: "PackSpecProducts",
                column: "PackSpecId");

            // Serves GetByProductIdAsync in IPackSpecProductService.
            migrationBuilder.CreateIndex(
                name: "IX_PackSpecProducts_ProductId",
                table: "PackSpecProducts",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecProducts_QuantityUOMId",
                table: "PackSpecProducts",
                column: "QuantityUOMId");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecProducts_TotalQuantityUOMId",
                table: "PackSpecProducts",
                column: "TotalQuantityUOMId");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecProducts_UpdatedAt",
                table: "PackSpecProducts",
                column: "UpdatedAt");

            // Pack spec codes are unique among live rows, matching the single result of
            // FindByCodeAsync in IPackSpecService.
            migrationBuilder.CreateIndex(
                name: "IX_PackSpecs_Code",
                table: "PackSpecs",
                column: "Code",
                unique: true,
                filter: "IsDeleted = 0");

            // Serves the check on handling unit type deletion for pack specs.
            migrationBuilder.CreateIndex(
                name: "IX_PackSpecs_HandlingUnitTypeId",
                table: "PackSpecs",
                column: "HandlingUnitTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecs_IsDeleted",
                table: "PackSpecs",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecs_UpdatedAt",
                table: "PackSpecs",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecWarehouses_IsDeleted",
                table: "PackSpecWarehouses",
                column: "IsDeleted");

            // Serves the check on location deletion for pack spec warehouses.
            migrationBuilder.CreateIndex(
                name: "IX_PackSpecWarehouses_LocationId",
                table: "PackSpecWarehouses",
                column: "LocationId");

            // Serves reading a pack spec's locations.
            migrationBuilder.CreateIndex(
                name: "IX_PackSpecWarehouses_PackSpecId",
                table: "PackSpecWarehouses",
                column: "PackSpecId");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecWarehouses_UpdatedAt",
                table: "PackSpecWarehouses",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_ProductCategories_IsDeleted",
                table: "ProductCategories",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_ProductCategories_UpdatedAt",
                table: "ProductCategories",
                column: "UpdatedAt");

            // Serves the check on egg size deletion for mappings.
            migrationBuilder.CreateIndex(
                name: "IX_ProductEggSizeMappings_EggSizeId",
                table: "ProductEggSizeMappings",
                column: "EggSizeId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductEggSizeMappings_IsDeleted",
                table: "ProductEggSizeMappings",
                column: "IsDeleted");

            // Serves GetByProductIdAsync in IProductEggSizeMappingService.
            migrationBuilder.CreateIndex(
                name: "IX_ProductEggSizeMappings_ProductId",
                table: "ProductEggSizeMappings",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductEggSizeMappings_UpdatedAt",
                table: "ProductEggSizeMappings",
                column: "UpdatedAt");

            // Serves the check on handling unit type deletion.
            migrationBuilder.CreateIndex(
                name: "IX_ProductHandlingUnitTypeMappings_HandlingUnitTypeId",
                table: "ProductHandlingUnitTypeMappings",
                column: "HandlingUnitTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductHandlingUnitTypeMappings_IsDeleted",
                table: "ProductHandlingUnitTypeMappings",
                column: "IsDeleted");

            // Serves finding a product's handling unit type mappings.
            migrationBuilder.CreateIndex(
                name: "IX_ProductHandlingUnitTypeMappings_ProductId",
                table: "ProductHandlingUnitTypeMappings",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductHandlingUnitTypeMappings_UOMId",
                table: "ProductHandlingUnitTypeMappings",
                column: "UOMId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductHandlingUnitTypeMappings_UpdatedAt",
                table: "ProductHandlingUnitTypeMappings",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunProductions_IsDeleted",
                table: "ProductionRunProductions",
                column: "IsDeleted");

            // Serves the cascade when a production order document is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunProductions_ProductionOrderId",
                table: "ProductionRunProductions",
                column: "ProductionOrderId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunProductions_UpdatedAt",
                table: "ProductionRunProductions",
                column: "UpdatedAt");

            // Serves the check on BOM deletion for run products.
            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunProducts_BOMId",
                table: "ProductionRunProducts",
                column: "BOMId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunProducts_IsDeleted",
                table: "ProductionRunProducts",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunProducts_ProductId",
                table: "ProductionRunProducts",
                column: "ProductId");

            // Serves finding run products by production order document.
            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunProducts_ProductionOrderDocumentId",
                table: "ProductionRunProducts",
                column: "ProductionOrderDocumentId");

            // Serves loading a run's products and the cascade from the run.
            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunProducts_ProductionRunId",
                table: "ProductionRunProducts",
                column: "ProductionRunId");

            // Serves the check on production state deletion.
            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunProducts_ProductionStateId",
                table: "ProductionRunProducts",
                column: "ProductionStateId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunProducts_ProductPackagingId",
                table: "ProductionRunProducts",
                column: "ProductPackagingId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunProducts_UpdatedAt",
                table: "ProductionRunProducts",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRuns_DestinationLocationId",
                table: "ProductionRuns",
                column: "DestinationLocationId");

            // Serves finding a grader's runs, such as the unfinished one.
            migrationBuilder.CreateIndex(
                name: "IX_ProductionRuns_EggGraderId",
                table: "ProductionRuns",
                column: "EggGraderId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRuns_EggProductionSystemId",
                table: "ProductionRuns",
                column: "EggProductionSystemId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRuns_IsDeleted",
                table: "ProductionRuns",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRuns_LotId",
                table: "ProductionRuns",
                column: "LotId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRuns_OriginLocationId",
                table: "ProductionRuns",
                column: "OriginLocationId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRuns_PackingCenterLocationId",
                table: "ProductionRuns",
                column: "PackingCenterLocationId");

            // Serves status filters such as the one behind GetUnfinishedAsync.
            migrationBuilder.CreateIndex(
                name: "IX_ProductionRuns_ProductionRunStatusId",
                table: "ProductionRuns",
                column: "ProductionRunStatusId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRuns_UpdatedAt",
                table: "ProductionRuns",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunStatuses_IsDeleted",
                table: "ProductionRunStatuses",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunStatuses_UpdatedAt",
                table: "ProductionRunStatuses",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunSupplies_EggProductionSystemId",
                table: "ProductionRunSupplies",
                column: "EggProductionSystemId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunSupplies_IsDeleted",
                table: "ProductionRunSupplies",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunSupplies_LotId",
                table: "ProductionRunSupplies",
                column: "LotId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunSupplies_PavillionId",
                table: "ProductionRunSupplies",
                column: "PavillionId");

            // Serves loading a run's supplies and the cascade from the run.
            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunSupplies_ProductionRunId",
                table: "ProductionRunSupplies",
                column: "ProductionRunId");

            // Serves the cascade from the supply status.
            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunSupplies_ProductionRunSupplyStatusId",
                table: "ProductionRunSupplies",
                column: "ProductionRunSupplyStatusId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunSupplies_SupplierId",
                table: "ProductionRunSupplies",
                column: "SupplierId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunSupplies_UpdatedAt",
                table: "ProductionRunSupplies",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunSupplyStatuses_IsDeleted",
                table: "ProductionRunSupplyStatuses",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionRunSupplyStatuses_UpdatedAt",
                table: "ProductionRunSupplyStatuses",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionStates_IsDeleted",
                table: "ProductionStates",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionStates_UpdatedAt",
                table: "ProductionStates",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_ProductPackagingLines_IsDeleted",
                table: "ProductPackagingLines",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_ProductPackagingLines_ProductId",
                table: "ProductPackagingLines",
                column: "ProductId");

            // Serves loading a packaging's lines and the check on packaging deletion.
            migrationBuilder.CreateIndex(
                name: "IX_ProductPackagingLines_ProductPackagingId",
                table: "ProductPackagingLines",
                column: "ProductPackagingId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductPackagingLines_UOMId",
                table: "ProductPackagingLines",
                column: "UOMId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductPackagingLines_UpdatedAt",
                table: "ProductPackagingLines",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_ProductPackagings_IsDeleted",
                table: "ProductPackagings",
                column: "IsDeleted");

            // Serves loading a product's packagings and the check on product deletion.
            migrationBuilder.CreateIndex(
                name: "IX_ProductPackagings_ProductId",
                table: "ProductPackagings",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductPackagings_UpdatedAt",
                table: "ProductPackagings",
                column: "UpdatedAt");

            // Serves the check on activity status deletion.
            migrationBuilder.CreateIndex(
                name: "IX_Products_ActivityStatusId",
                table: "Products",
                column: "ActivityStatusId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_CategoryId",
                table: "Products",
                column: "CategoryId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_EggDefectId",
                table: "Products",
                column: "EggDefectId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_EggGradeId",
                table: "Products",
                column: "EggGradeId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_EggProductionSystemId",
                table: "Products",
                column: "EggProductionSystemId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_EggSizeId",
                table: "Products",
                column: "EggSizeId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_IsDeleted",
                table: "Products",
                column: "IsDeleted");

            // Serves filtering products by type.
            migrationBuilder.CreateIndex(
                name: "IX_Products_ProductTypeId",
                table: "Products",
                column: "ProductTypeId");

            // Serves the check on stock tracking type deletion.
            migrationBuilder.CreateIndex(
                name: "IX_Products_StockTrackingTypeId",
                table: "Products",
                column: "StockTrackingTypeId");

            // Serves the UOM cascade, which must find every product of a deleted UOM.
            migrationBuilder.CreateIndex(
                name: "IX_Products_UOMId",
                table: "Products",
                column: "UOMId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_UpdatedAt",
                table: "Products",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_ProductSuppliers_IsDeleted",
                table: "ProductSuppliers",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_ProductSuppliers_ProductId",
                table: "ProductSuppliers",
                column: "ProductId");

            // Serves the supplier cascade for product links.
            migrationBuilder.CreateIndex(
                name: "IX_ProductSuppliers_SupplierId",
                table: "ProductSuppliers",
                column: "SupplierId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductSuppliers_UpdatedAt",
                table: "ProductSuppliers",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_ProductTypes_IsDeleted",
                table: "ProductTypes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_ProductTypes_UpdatedAt",
                table: "ProductTypes",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_ReportFiles_IsDeleted",
                table: "ReportFiles",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_ReportFiles_UpdatedAt",
                table: "ReportFiles",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Series_IsDeleted",
                table: "Series",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Series_UpdatedAt",
                table: "Series",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_StockTrackingTypes_IsDeleted",
                table: "StockTrackingTypes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_StockTrackingTypes_UpdatedAt",
                table: "StockTrackingTypes",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_SupplierLayingHouses_IsDeleted",
                table: "SupplierLayingHouses",
                column: "IsDeleted");

            // Serves the supplier cascade for laying houses.
            migrationBuilder.CreateIndex(
                name: "IX_SupplierLayingHouses_SupplierId",
                table: "SupplierLayingHouses",
                column: "SupplierId");

            migrationBuilder.CreateIndex(
                name: "IX_SupplierLayingHouses_UpdatedAt",
                table: "SupplierLayingHouses",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_SupplierProductTypes_IsDeleted",
                table: "SupplierProductTypes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_SupplierProductTypes_ProductTypeId",
                table: "SupplierProductTypes",
                column: "ProductTypeId");

            // Serves the supplier cascade for product type links.
            migrationBuilder.CreateIndex(
                name: "IX_SupplierProductTypes_SupplierId",
                table: "SupplierProductTypes",
                column: "SupplierId");

            migrationBuilder.CreateIndex(
                name: "IX_SupplierProductTypes_UpdatedAt",
                table: "SupplierProductTypes",
                column: "UpdatedAt");

            // Supplier codes are unique among live suppliers, matching the single result of
            // FindByCodeAsync in ISupplierService; a soft-deleted supplier frees its code.
            migrationBuilder.CreateIndex(
                name: "IX_Suppliers_Code",
                table: "Suppliers",
                column: "Code",
                unique: true,
                filter: "IsDeleted = 0");

            migrationBuilder.CreateIndex(
                name: "IX_Suppliers_CountryId",
                table: "Suppliers",
                column: "CountryId");

            migrationBuilder.CreateIndex(
                name: "IX_Suppliers_IsDeleted",
                table: "Suppliers",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Suppliers_UpdatedAt",
                table: "Suppliers",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalPrinters_IsDeleted",
                table: "TerminalPrinters",
                column: "IsDeleted");

            // Serves the terminal cascade for printers.
            migrationBuilder.CreateIndex(
                name: "IX_TerminalPrinters_TerminalId",
                table: "TerminalPrinters",
                column: "TerminalId");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalPrinters_UpdatedAt",
                table: "TerminalPrinters",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Terminals_ComponentLocationId",
                table: "Terminals",
                column: "ComponentLocationId");

            // Serves the self-reference check when a terminal named as document printer is
            // deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Terminals_DocumentPrinterTerminalId",
                table: "Terminals",
                column: "DocumentPrinterTerminalId");

            migrationBuilder.CreateIndex(
                name: "IX_Terminals_EggGraderId",
                table: "Terminals",
                column: "EggGraderId");

            migrationBuilder.CreateIndex(
                name: "IX_Terminals_FinishedProductLocationId",
                table: "Terminals",
                column: "FinishedProductLocationId");

            migrationBuilder.CreateIndex(
                name: "IX_Terminals_IsDeleted",
                table: "Terminals",
                column: "IsDeleted");

            // Serves the self-reference check for the label printer.
            migrationBuilder.CreateIndex(
                name: "IX_Terminals_LabelPrinterTerminalId",
                table: "Terminals",
                column: "LabelPrinterTerminalId");

            migrationBuilder.CreateIndex(
                name: "IX_Terminals_LocationId",
                table: "Terminals",
                column: "LocationId");

            migrationBuilder.CreateIndex(
                name: "IX_Terminals_SeriesId",
                table: "Terminals",
                column: "SeriesId");

            migrationBuilder.CreateIndex(
                name: "IX_Terminals_TerminalTemplateId",
                table: "Terminals",
                column: "TerminalTemplateId");

            // Serves the cascade from terminal types.
            migrationBuilder.CreateIndex(
                name: "IX_Terminals_TerminalTypeId",
                table: "Terminals",
                column: "TerminalTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_Terminals_UpdatedAt",
                table: "Terminals",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalScreens_IsDeleted",
                table: "TerminalScreens",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalScreens_UpdatedAt",
                table: "TerminalScreens",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalStates_IsDeleted",
                table: "TerminalStates",
                column: "IsDeleted");

            // Serves the terminal cascade for states.
            migrationBuilder.CreateIndex(
                name: "IX_TerminalStates_TerminalId",
                table: "TerminalStates",
                column: "TerminalId");

            // Serves the screen cascade for states.
            migrationBuilder.CreateIndex(
                name: "IX_TerminalStates_TerminalScreenId",
                table: "TerminalStates",
                column: "TerminalScreenId");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalStates_UpdatedAt",
                table: "TerminalStates",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalTemplates_IsDeleted",
                table: "TerminalTemplates",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalTemplates_UpdatedAt",
                table: "TerminalTemplates",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalTemplateScreens_IsDeleted",
                table: "TerminalTemplateScreens",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalTemplateScreens_TerminalScreenId",
                table: "TerminalTemplateScreens",
                column: "TerminalScreenId");

            // Serves loading a template's screens and the cascade from the template.
            migrationBuilder.CreateIndex(
                name: "IX_TerminalTemplateScreens_TerminalTemplateId",
                table: "TerminalTemplateScreens",
                column: "TerminalTemplateId");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalTemplateScreens_UpdatedAt",
                table: "TerminalTemplateScreens",
                column: "UpdatedAt");

            // Terminal type codes are unique among live rows; the four seeded codes already occupy
            // their slots.
            migrationBuilder.CreateIndex(
                name: "IX_TerminalTypes_Code",
                table: "TerminalTypes",
                column: "Code",
                unique: true,
                filter: "IsDeleted = 0");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalTypes_IsDeleted",
                table: "TerminalTypes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalTypes_UpdatedAt",
                table: "TerminalTypes",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_TradeLots_IsDeleted",
                table: "TradeLots",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_TradeLots_UpdatedAt",
                table: "TradeLots",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_UOMCategories_IsDeleted",
                table: "UOMCategories",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_UOMCategories_UpdatedAt",
                table: "UOMCategories",
                column: "UpdatedAt");

            // Serves the category cascade for UOMs.
            migrationBuilder.CreateIndex(
                name: "IX_UOMs_CategoryId",
                table: "UOMs",
                column: "CategoryId");

            migrationBuilder.CreateIndex(
                name: "IX_UOMs_IsDeleted",
                table: "UOMs",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_UOMs_UpdatedAt",
                table: "UOMs",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Users_IsDeleted",
                table: "Users",
                column: "IsDeleted");

            // Pins are unique among live users: a second live user with the same pin is rejected,
            // while a soft-deleted user's pin can be reused.
            migrationBuilder.CreateIndex(
                name: "IX_Users_PinCode",
                table: "Users",
                column: "PinCode",
                unique: true,
                filter: "IsDeleted = 0");

            migrationBuilder.CreateIndex(
                name: "IX_Users_UpdatedAt",
                table: "Users",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Vehicles_IsDeleted",
                table: "Vehicles",
                column: "IsDeleted");

            // License plates are unique among live vehicles; the check is on the exact stored
            // text, so differences in case or spacing count as different plates.
            migrationBuilder.CreateIndex(
                name: "IX_Vehicles_LicensePlate",
                table: "Vehicles",
                column: "LicensePlate",
                unique: true,
                filter: "IsDeleted = 0");

            migrationBuilder.CreateIndex(
                name: "IX_Vehicles_UpdatedAt",
                table: "Vehicles",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_VersionInfos_IsDeleted",
                table: "VersionInfos",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_VersionInfos_UpdatedAt",
                table: "VersionInfos",
                column: "UpdatedAt");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down starts with the tables nothing else references, such as BOMLines, so each later
            // drop finds no rows pointing at the table being removed.
            migrationBuilder.DropTable(
                name: "BOMLines");

            migrationBuilder.DropTable(
                name: "Company");

            migrationBuilder.DropTable(
                name: "CustomerShippingAddresss");

            // Allocations go before DocumentLines and Documents, both of which they reference.
            migrationBuilder.DropTable(
                name: "DocumentLineAllocations");

            migrationBuilder.DropTable(
                name: "DocumentStatusChanges");

            // Dropped before DocumentStatuses and DocumentTypes, which come much later.
            migrationBuilder.DropTable(
                name: "DocumentTypeDocumentStatusMappings");

            migrationBuilder.DropTable(
                name: "EggGraderLayingHouses");

            migrationBuilder.DropTable(
                name: "EggGraderProductionSystemMappings");

            migrationBuilder.DropTable(
                name: "EggGraderProductMappings");

            // Handling unit contents go before HandlingUnits, Products and UOMs.
            migrationBuilder.DropTable(
                name: "HandlingUnitProducts");

            // Dropped early because it references documents, handling units, lots, pack spec
            // materials and pack specs.
            migrationBuilder.DropTable(
                name: "PackagingMaterialAllocations");

            migrationBuilder.DropTable(
                name: "PackSpecOperationTypes");

            migrationBuilder.DropTable(
                name: "PackSpecProducts");

            migrationBuilder.DropTable(
                name: "PackSpecWarehouses");

            migrationBuilder.DropTable(
                name: "ProductEggSizeMappings");

            migrationBuilder.DropTable(
                name: "ProductHandlingUnitTypeMappings");

            // Run links go before Documents, which they reference.
            migrationBuilder.DropTable(
                name: "ProductionRunProductions");

            migrationBuilder.DropTable(
                name: "ProductionRunProducts");

            // Supplies go before ProductionRuns and their status table.
            migrationBuilder.DropTable(
                name: "ProductionRunSupplies");

            migrationBuilder.DropTable(
                name: "ProductPackagingLines");

            migrationBuilder.DropTable(
                name: "ProductSuppliers");

            migrationBuilder.DropTable(
                name: "ReportFiles");

            migrationBuilder.DropTable(
                name: "SupplierLayingHouses");

            migrationBuilder.DropTable(
                name: "SupplierProductTypes");

            migrationBuilder.DropTable(
                name: "TerminalPrinters");

            migrationBuilder.DropTable(
                name: "TerminalStates");

            // Template screen rows go before TerminalScreens and TerminalTemplates.
            migrationBuilder.DropTable(
                name: "TerminalTemplateScreens");

            migrationBuilder.DropTable(
                name: "VersionInfos");

            // Lines go after their allocations and before Documents.
            migrationBuilder.DropTable(
                name: "DocumentLines");

            migrationBuilder.DropTable(
                name: "EggGraderProducts");

            // Handling units go after their contents and allocations and before HandlingUnitTypes
            // and Series.
            migrationBuilder.DropTable(
                name: "HandlingUnits");

            // Materials go after allocations and before PackSpecLevels.
            migrationBuilder.DropTable(
                name: "PackSpecMaterials");

            migrationBuilder.DropTable(
                name: "ProductionStates");

            migrationBuilder.DropTable(
                name: "ProductionRunSupplyStatuses");

            // Runs go after their products and supplies and before Lots and Locations.
            migrationBuilder.DropTable(
                name: "ProductionRuns");

            // Terminals go after printers and states and before EggGraders, Locations and
            // TerminalTypes.
            migrationBuilder.DropTable(
                name: "Terminals");

            migrationBuilder.DropTable(
                name: "TerminalScreens");

            // Documents go after lines, allocations, status changes and run links, and before the
            // lookups they reference.
            migrationBuilder.DropTable(
                name: "Documents");

            migrationBuilder.DropTable(
                name: "PackSpecLevels");

            migrationBuilder.DropTable(
                name: "ProductionRunStatuses");

            // Graders go after their laying houses, mappings, products, runs and terminals.
            migrationBuilder.DropTable(
                name: "EggGraders");

            migrationBuilder.DropTable(
                name: "TerminalTemplates");

            migrationBuilder.DropTable(
                name: "TerminalTypes");

            // BOMs go after BOMLines, Documents and run products and before Products.
            migrationBuilder.DropTable(
                name: "BOMs");

            migrationBuilder.DropTable(
                name: "Customers");

            migrationBuilder.DropTable(
                name: "DocumentStatuses");

            migrationBuilder.DropTable(
                name: "DocumentTypes");

            migrationBuilder.DropTable(
                name: "Drivers");

            // Lots go after runs, documents and allocations and before Products, Series and
            // TradeLots.
            migrationBuilder.DropTable(
                name: "Lots");

            migrationBuilder.DropTable(
                name: "ProductPackagings");

            migrationBuilder.DropTable(
                name: "Suppliers");

            // Pack specs go after all their child tables and before HandlingUnitTypes.
            migrationBuilder.DropTable(
                name: "PackSpecs");

            migrationBuilder.DropTable(
                name: "EggGraderTypes");

            // Employees go after Drivers and before Users.
            migrationBuilder.DropTable(
                name: "Employees");

            migrationBuilder.DropTable(
                name: "Vehicles");

            // Locations go after every table with a location key.
            migrationBuilder.DropTable(
                name: "Locations");

            migrationBuilder.DropTable(
                name: "LotTypes");

            migrationBuilder.DropTable(
                name: "Series");

            migrationBuilder.DropTable(
                name: "TradeLots");

            // Products go after everything that names a product and before UOMs.
            migrationBuilder.DropTable(
                name: "Products");

            migrationBuilder.DropTable(
                name: "HandlingUnitTypes");

            migrationBuilder.DropTable(
                name: "Users");

            // Countries go after Company, Customers, Suppliers, Locations and shipping addresses.
            migrationBuilder.DropTable(
                name: "Countries");

            migrationBuilder.DropTable(
                name: "LocationTypes");

            migrationBuilder.DropTable(
                name: "ActivityStatuses");

            migrationBuilder.DropTable(
                name: "EggDefects");

            migrationBuilder.DropTable(
                name: "EggGrades");

            migrationBuilder.DropTable(
                name: "EggProductionSystems");

            migrationBuilder.DropTable(
                name: "EggSizes");

            migrationBuilder.DropTable(
                name: "ProductCategories");

            migrationBuilder.DropTable(
                name: "ProductTypes");

            migrationBuilder.DropTable(
                name: "StockTrackingTypes");

            // UOMs go after Products and every quantity table that names a unit.
            migrationBuilder.DropTable(
                name: "UOMs");

            // UOMCategories is dropped last, after the UOMs that reference it.
            migrationBuilder.DropTable(
                name: "UOMCategories");
        }
    }
}
