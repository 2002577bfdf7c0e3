using BlazorParameter.Commons.Interfaces;
using Nabu.Data;
using Nabu.Data.Models;

namespace BlazorParameter.Example;
/// <summary>
/// Base of the example's record kinds. Each kind is its own stored entity, and a record is also
/// the filter of its services (its Id, or every record when the Id is null) and their input and
/// output model.
/// </summary>
public abstract class Record<T> : IParametrable, IEntity, IFilter<T>, ICreateModel<T>, IUpdateModel<T>, IReadModel<T, T>
    where T : Record<T>
{
    public string Id { get; set; }

    public Specification<T> GetSpecification()
    {
        var id = Id;
        return new Specification<T> { Criteria = e => id == null || e.Id == id };
    }

    public Task<T> GetEntity() => Task.FromResult((T)this);

    public T Map(T entity) => entity;

    public Type GetReadServiceType() => typeof(IReadService<T, T, T>);

    public Type GetCreateServiceType() => typeof(ICreateService<T, T>);

    public Type GetUpdateServiceType() => typeof(IUpdateService<T, T, T>);

    public Type GetDeleteServiceType() => typeof(IDeleteService<T, T>);
}
