// Stand-in for the maker's data-access library Nabu (not served by any registry).
using Nabu.Data.Models;
using Nabu.Data.Querying;

namespace Nabu.Data.Extents;
public static class DaoExtents
{
    /// <summary>
    /// Lists the matched entities, each mapped to a new TApiData.
    /// </summary>
    public static async Task<IEnumerable<TApiData>> SelectAsync<TEntity, TApiData>(this IDao dao, Specification<TEntity> specification)
        where TEntity : class, IEntity
        where TApiData : IReadModel<TEntity, TApiData>, new()
    {
        return (await dao.ListAsync(specification)).Select(e => new TApiData().Map(e)).ToList();
    }

    /// <summary>
    /// Lists the matched entities, each mapped to a new TApiData with the given context.
    /// </summary>
    public static async Task<IEnumerable<TApiData>> SelectAsync<TEntity, TApiData, TContext>(this IDao dao, Specification<TEntity> specification, TContext context)
        where TEntity : class, IEntity
        where TApiData : ISelectMapperWithContext<TEntity, TApiData, TContext>, new()
    {
        return (await dao.ListAsync(specification)).Select(e => new TApiData().Map(e, context)).ToList();
    }
}
