// Stand-in for the maker's data-access library Nabu (not served by any registry).
namespace Nabu.Data.Querying;
/// <summary>
/// Output model built from a stored entity and a context given by the reader.
/// </summary>
public interface ISelectMapperWithContext<TEntity, TApiData, TContext>
{
    TApiData Map(TEntity entity, TContext context);
}
