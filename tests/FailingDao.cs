/*
 * Each write throws the one Failure instance, so tests can use Assert.Same to tell whether a
 * service passed it on unchanged.
 */
using Nabu.Data;
using Nabu.Data.Models;

namespace BlazorParameter.Back.Tests;
/// <summary>
/// An empty store whose writes fail, and whose reads fail too when ReadsFail is set.
/// </summary>
internal class FailingDao : IDao
{
    public readonly IOException Failure = new("store down");

    public bool ReadsFail { get; set; }

    /// <summary>
    /// The throw runs when the method is called, before any Task exists, so a caller meets it at
    /// the call, not at the await.
    /// </summary>
    public Task AddAsync<TEntity>(TEntity entity) where TEntity : class, IEntity => throw Failure;

    public Task DeleteAsync<TEntity>(Specification<TEntity> specification) where TEntity : class, IEntity => throw Failure;

    public Task ApplyPatchAsync<TEntity>(Specification<TEntity> specification, Func<Task<TEntity>> patch) where TEntity : class, IEntity => throw Failure;

    public Task<int> CountAsync<TEntity>(Specification<TEntity> specification) where TEntity : class, IEntity
        => ReadsFail ? throw Failure : Task.FromResult(0);

    public Task<List<TEntity>> ListAsync<TEntity>(Specification<TEntity> specification) where TEntity : class, IEntity
        => ReadsFail ? throw Failure : Task.FromResult(new List<TEntity>());
}
