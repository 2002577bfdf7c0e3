// Stand-in for the maker's data-access library Nabu (not served by any registry).
using Nabu.Data.Models;

namespace Nabu.Data;
public interface IDao
{
    Task AddAsync<TEntity>(TEntity entity) where TEntity : class, IEntity;

    Task DeleteAsync<TEntity>(Specification<TEntity> specification) where TEntity : class, IEntity;

    /// <summary>
    /// Copies the values of the entity that patch builds onto every matched entity, Id aside.
    /// </summary>
    Task ApplyPatchAsync<TEntity>(Specification<TEntity> specification, Func<Task<TEntity>> patch) where TEntity : class, IEntity;

    Task<int> CountAsync<TEntity>(Specification<TEntity> specification) where TEntity : class, IEntity;

    Task<List<TEntity>> ListAsync<TEntity>(Specification<TEntity> specification) where TEntity : class, IEntity;
}
