/*
 * Country entity: display name and ISO two-letter code, seeded by CountrySeed.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class Country : BaseDBEntity
    {
        public string Name { get; set; } = string.Empty;
        public string Iso2 { get; set; } = string.Empty;
    }
}
