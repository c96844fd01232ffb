/*
 * Direction of one ordering key, paired with its selector in OrderCriterion.
 */
namespace Shared.Data.Common;

public enum SortDirection
{
    Ascending,
    Descending,
}
