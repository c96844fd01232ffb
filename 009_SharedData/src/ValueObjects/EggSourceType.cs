/*
 * A closed set of internal and external egg source types, each with a code and a display name,
 * created only through the private constructor.
 */
using Shared.Data.Enums;

namespace Shared.Data.ValueObjects
{
    public sealed record EggSourceType
    {
        public EggSourceTypeCode Code { get; }
        public string Name { get; }
        public bool CanBeUsedInPackSpec { get; }

        public static readonly EggSourceType Internal = new EggSourceType(EggSourceTypeCode.Internal, "Interno");
        public static readonly EggSourceType External = new EggSourceType(EggSourceTypeCode.External, "Externo");

        private EggSourceType(EggSourceTypeCode code, string name)
        {
            Code = code;
            Name = name;
        }

        /// <summary>
        /// Built after both instances in textual order and sorted by name with the current
        /// culture's string comparison.
        /// </summary>
        private static readonly List<EggSourceType> _all = new[] { Internal, External }.OrderBy(x => x.Name).ToList();

        public static List<EggSourceType> List() => _all;
        /// <summary>
        /// A code with no matching instance, such as an out-of-range cast, throws
        /// ArgumentException.
        /// </summary>
        public static EggSourceType FromCode(EggSourceTypeCode code) => List().FirstOrDefault(x => x.Code == code) ?? throw new ArgumentException($"Invalid code: {code}");
    }
}
