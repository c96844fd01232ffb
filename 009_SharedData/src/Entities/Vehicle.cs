/*
 * A vehicle known by license plate and model, with an active flag.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class Vehicle : BaseDBEntity
    {
        public string LicensePlate { get; set; } = string.Empty;
        public string Model { get; set; } = string.Empty;
        public bool Active { get; set; }
    }
}
