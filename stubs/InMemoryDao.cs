// Stand-in for the maker's data-access library Nabu (not served by any registry): an IDao that
// keeps one table per entity type in memory, for the example and the tests.
using System.Reflection;
using Nabu.Data.Models;

namespace Nabu.Data;
public class InMemoryDao : IDao
{
    private static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic)!;

    private readonly Dictionary<Type, List<IEntity>> tables = new();

    public Task AddAsync<TEntity>(TEntity entity) where TEntity : class, IEntity
    {
        Table<TEntity>().Add(Copy(entity));
        return Task.CompletedTask;
    }

    public Task DeleteAsync<TEntity>(Specification<TEntity> specification) where TEntity : class, IEntity
    {
        foreach (var entity in Match(specification).ToList())
            Table<TEntity>().Remove(entity);
        return Task.CompletedTask;
    }

    public async Task ApplyPatchAsync<TEntity>(Specification<TEntity> specification, Func<Task<TEntity>> patch) where TEntity : class, IEntity
    {
        var values = await patch();
        var properties = typeof(TEntity).GetProperties().Where(p => p.CanWrite && p.Name != nameof(IEntity.Id)).ToList();
        foreach (var entity in Match(specification))
            foreach (var property in properties)
                property.SetValue(entity, property.GetValue(values));
    }

    public Task<int> CountAsync<TEntity>(Specification<TEntity> specification) where TEntity : class, IEntity
        => Task.FromResult(Match(specification).Count());

    public Task<List<TEntity>> ListAsync<TEntity>(Specification<TEntity> specification) where TEntity : class, IEntity
        => Task.FromResult(Match(specification).Select(Copy).ToList());

    private List<IEntity> Table<TEntity>()
    {
        if (!tables.TryGetValue(typeof(TEntity), out var table))
            tables[typeof(TEntity)] = table = new List<IEntity>();
        return table;
    }

    private IEnumerable<TEntity> Match<TEntity>(Specification<TEntity> specification)
    {
        var matched = Table<TEntity>().Cast<TEntity>().Where(e => specification.Criteria?.Invoke(e) ?? true);
        return specification.IsPagingEnabled ? matched.Skip(specification.Skip).Take(specification.Take) : matched;
    }

    /// <summary>
    /// Stored entities are copies, so that what a caller holds changes the store only through the dao.
    /// </summary>
    private static TEntity Copy<TEntity>(TEntity entity) => (TEntity)CloneMethod.Invoke(entity, null)!;
}
