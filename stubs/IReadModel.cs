// Stand-in for the maker's data-access library Nabu (not served by any registry).
namespace Nabu.Data;
/// <summary>
/// Output model built from a stored entity.
/// </summary>
public interface IReadModel<TEntity, TApiData>
{
    TApiData Map(TEntity entity);
}
