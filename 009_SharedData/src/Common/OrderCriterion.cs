using System.Linq.Expressions;

namespace Shared.Data.Common;

/// <summary>
/// One key of an ordering: the property to sort by and the direction.
/// </summary>
public record OrderCriterion<T>(Expression<Func<T, object>> KeySelector, SortDirection Direction);
