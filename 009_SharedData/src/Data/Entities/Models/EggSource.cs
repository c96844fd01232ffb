/*
 * Models an egg source as a source type, a location or supplier, and a producer code. The type
 * picks whether Location or Supplier supplies the source id and name, and a missing one falls back
 * to an empty Guid or empty string.
 */
using Shared.Data.Entities;
using Shared.Data.ValueObjects;
using System;
using System.Security.Cryptography;
using System.Text;
using Shared.Data.Enums;

namespace Data.Entities.Models
{
    public class EggSource
    {
        private Guid _sourceId => EggSourceTypeCode == EggSourceTypeCode.Internal ? Location?.Id ?? Guid.Empty : Supplier?.Id ?? Guid.Empty;

        /// <summary>
        /// The Id comes from an MD5 hash of "type-sourceId-producerCode", so equal inputs always
        /// give an equal Id. For example, Internal with location id X and code P1 hashes
        /// "Internal-X-P1".
        /// </summary>
        public Guid Id => GuidFromString($"{EggSourceTypeCode}-{_sourceId}-{EggProducerCode}");
        public string SupplierName => (EggSourceTypeCode == EggSourceTypeCode.Internal ? Location?.Name : Supplier?.Name) ?? string.Empty;
        public string Description => SupplierName + ", " + EggProducerCode;
        public required Shared.Data.Enums.EggSourceTypeCode EggSourceTypeCode { get; init; }
        public required EggProductionSystem EggProductionSystem { get; init; }
        public required Location Location { get; init; }
        public required Supplier Supplier { get; init; }
        public required string EggProducerCode { get; init; }

        private static Guid GuidFromString(string value) { return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(value))); }
        public EggSourceType EggSourceType => EggSourceType.FromCode(EggSourceTypeCode);
    }
}
