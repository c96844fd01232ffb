namespace Shared.Data.Common;

/// <summary>
/// One page of a listing with the counts the pager shows.
/// </summary>
public class PaginatedResult<T>
{
    public List<T> Items { get; set; } = [];
    public int TotalPages { get; set; }
    public int CurrentPage { get; set; }
    public int PageSize { get; set; }
    public int TotalItems { get; set; }
}
