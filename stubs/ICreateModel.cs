// Stand-in for the maker's data-access library Nabu (not served by any registry).
namespace Nabu.Data;
/// <summary>
/// Input model that builds the entity to store.
/// </summary>
public interface ICreateModel<TEntity>
{
    Task<TEntity> GetEntity();
}
