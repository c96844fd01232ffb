/*
 * An egg grade with code and name, linked to its products.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class EggGrade : BaseDBEntity
    {
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// Null unless loaded or assigned; not initialized here.
        /// </summary>
        public List<Product> Products { get; set; }
    }
}
