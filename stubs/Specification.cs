// Stand-in for the maker's data-access library Nabu (not served by any registry).
namespace Nabu.Data;
/// <summary>
/// What a query matches: a criterion (none matches everything) and a page of Take records after
/// Skip, applied only while IsPagingEnabled.
/// </summary>
public class Specification<T>
{
    public Func<T, bool>? Criteria { get; set; }

    public int Skip { get; set; }

    public int Take { get; set; }

    public bool IsPagingEnabled { get; set; }
}
