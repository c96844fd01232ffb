/*
 * A series with code, name and active flag, referenced by terminals and lots.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class Series : BaseDBEntity
    {
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public bool Active { get; set; }
    }
}
