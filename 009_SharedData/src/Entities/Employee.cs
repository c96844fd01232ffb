/*
 * An employee with code, name, work email and active flag, optionally linked through UserId to the
 * User that logs in.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class Employee : BaseDBEntity
    {
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string WorkEmail { get; set; } = string.Empty;
        public bool IsActive { get; set; }
        public Guid? UserId { get; set; }
        public User User { get; set; }
    }
}
