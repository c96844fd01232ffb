using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    /// <summary>
    /// A report layout synced from the server; ReportTypeId is palletLabels, documents or packagingLabels.
    /// </summary>
    public class ReportFile : BaseDBEntity
    {
        public string Name { get; set; } = string.Empty;
        public byte[]? Content { get; set; }
        public string ReportTypeId { get; set; } = string.Empty;
    }
}
