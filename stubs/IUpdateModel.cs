// Stand-in for the maker's data-access library Nabu (not served by any registry).
namespace Nabu.Data;
/// <summary>
/// Input model that builds the entity whose values patch the stored ones.
/// </summary>
public interface IUpdateModel<TEntity>
{
    Task<TEntity> GetEntity();
}
