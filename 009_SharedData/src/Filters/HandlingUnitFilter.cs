/*
 * Filters by series id, by exact label code or by label code search text.
 */
namespace Shared.Data.Filters
{
    public class HandlingUnitFilter
    {
        public Guid? SeriesId { get; set; }
        public string LabelCode { get; set; } = string.Empty;
        public string LabelCodeSearch { get; set; } = string.Empty;
    }
}
