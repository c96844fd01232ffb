/*
 * Stores a driver with an active flag, its own name, and optional links to an employee and a
 * vehicle.
 */
using System;

namespace Shared.Data.Entities
{
    public class Driver : BaseDBEntity
    {
        public bool Active { get; set; }
        public string Name { get; set; } = string.Empty;
        public Guid? EmployeeId { get; set; }
        public Guid? VehicleId { get; set; }
        public Employee Employee { get; set; }
        public Vehicle Vehicle { get; set; }
    }
}
