/*
 * A closed set of nine stock operation types, each with a code, a display name and a flag for use
 * in pack specs. Callers get them from the static fields, List or FromCode.
 */
using Shared.Data.Enums;

namespace Shared.Data.ValueObjects
{
    public sealed record OperationType
    {
        public OperationTypeCode Code { get; }
        public string Name { get; }
        public bool CanBeUsedInPackSpec { get; }

        /// <summary>
        /// Six of the nine allow pack spec use: incoming, outgoing, hatchery, production,
        /// production in and production out.
        /// </summary>
        public static readonly OperationType Incoming = new OperationType(OperationTypeCode.Incoming, "Receção", true);
        public static readonly OperationType Outgoing = new OperationType(OperationTypeCode.Outgoing, "Expedição", true);
        public static readonly OperationType Internal = new OperationType(OperationTypeCode.Internal, "Movimento Interno", false);
        public static readonly OperationType External = new OperationType(OperationTypeCode.External, "Movimento Externo", false);
        public static readonly OperationType Hatchery = new OperationType(OperationTypeCode.Hatchery, "Recolha", true);
        public static readonly OperationType Adjustment = new OperationType(OperationTypeCode.Adjustment, "Ajuste", false);
        public static readonly OperationType Production = new OperationType(OperationTypeCode.Production, "Produção", true);
        public static readonly OperationType ProductionIn = new OperationType(OperationTypeCode.ProductionIn, "Entrada Produção", true);
        public static readonly OperationType ProductionOut = new OperationType(OperationTypeCode.ProductionOut, "Saida Produção", true);

        private OperationType(OperationTypeCode code, string name, bool canBeUsedInPackSpec)
        {
            Code = code;
            Name = name;
            CanBeUsedInPackSpec = canBeUsedInPackSpec;
        }

        /// <summary>
        /// Declared after every instance, so textual-order static initialization has already
        /// created them. The list is sorted by display name, so List order is not declaration
        /// order.
        /// </summary>
        private static readonly List<OperationType> _all = new[] { Incoming, Outgoing, Internal, External, Hatchery, Adjustment, Production, ProductionIn, ProductionOut }.OrderBy(x => x.Name).ToList();

        /// <summary>
        /// Returns the one shared list, so a caller that changes it changes it for all later calls.
        /// </summary>
        public static List<OperationType> List() => _all;
        public static OperationType FromCode(OperationTypeCode code) => List().FirstOrDefault(x => x.Code == code) ?? throw new ArgumentException($"Invalid code: {code}");
    }
}
