/*
 * Holds a lot type by code and name, alongside three fixed ids and three code constants for
 * predefined types.
 */
using System;

namespace Shared.Data.Entities
{
    public class LotType : BaseDBEntity
    {
        /// <summary>
        /// Each fixed id sits next to a code constant with a matching prefix, but nothing here
        /// links them, so matching a row by id and by code are separate checks.
        /// </summary>
        public static readonly Guid HatcheryId = new Guid("9706615D-226D-42DC-A9A5-E7EBF0AB2585");
        public static readonly Guid ProductionId = new Guid("5F7AD4CE-96F0-4701-801B-543611BFD6EC");
        public static readonly Guid PurchasedId = new Guid("D9128417-BEF5-4499-96EB-C0CB86203782");
        public const string HatcheryCode = "hatchery";
        public const string ProductionCode = "production";
        public const string PurchasedCode = "purchased";
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
    }
}
