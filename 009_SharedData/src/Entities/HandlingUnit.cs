/*
 * Describes one handling unit: its type, series, date, counter and label codes, plus the products
 * it holds. Allocations refer to it as their origin or destination unit.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class HandlingUnit : BaseDBEntity
    {
        public Guid? HandlingUnitTypeId { get; set; }
        public Guid? SeriesId { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Counter defaults to 0, and nothing here combines it with SeriesCode or LocationCode into
        /// LabelCode.
        /// </summary>
        public int Counter { get; set; }
        public string SeriesCode { get; set; } = string.Empty;
        public string LocationCode { get; set; } = string.Empty;
        public string LabelCode { get; set; } = string.Empty;

        public HandlingUnitType HandlingUnitType { get; set; }
        public Series Series { get; set; }
        public List<HandlingUnitProduct> HandlingUnitProducts { get; set; }
    }
}
