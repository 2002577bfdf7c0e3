// Stand-in for the maker's data-access library Nabu (not served by any registry).
namespace Nabu.Data;
public interface IFilter<TEntity>
{
    Specification<TEntity> GetSpecification();
}
