/*
 * A closed set of two infeed kinds, each pairing a code with a display name. Instances come only
 * from the static fields, and FromCode maps a code back to its instance.
 */
using Shared.Data.Enums;

namespace Data.Entities.Models
{
    public class InfeedType
    {
        public InfeedTypeCode Code { get; }
        public string Name { get; }

        public static readonly InfeedType Accumulator = new InfeedType(InfeedTypeCode.Accumulator, "Acumulador");
        public static readonly InfeedType Loader = new InfeedType(InfeedTypeCode.Loader, "Loader");

        private InfeedType(InfeedTypeCode code, string name)
        {
            Code = code;
            Name = name;
        }

        /// <summary>
        /// Static initializers run in textual order, and this field is declared after both
        /// instances, so neither is null here.
        /// </summary>
        private static readonly List<InfeedType> _all = new[] { Accumulator, Loader }.OrderBy(x => x.Name).ToList();

        public static List<InfeedType> List() => _all;
        public static InfeedType FromCode(InfeedTypeCode code) => List().FirstOrDefault(x => x.Code == code) ?? throw new ArgumentException($"Invalid code: {code}");
    }

}
