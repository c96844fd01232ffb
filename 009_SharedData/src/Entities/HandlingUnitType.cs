/*
 * A handling unit type with code, name and active flag; Pallet is a fixed code string kept on the
 * type.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class HandlingUnitType : BaseDBEntity
    {
        public const string Pallet = "PAL";
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public bool Active { get; set; }
    }
}
