/*
 * Update service for any record kind, the record serving as input model, entity and filter.
 */
using BlazorParameter.Back.Services.Implementations;
using Microsoft.Extensions.Logging;
using Nabu.Data;

namespace BlazorParameter.Example;
public class RecordUpdateService<T> : AbstractUpdateService<T, T, T>
    where T : Record<T>, new()
{
    public RecordUpdateService(IDao dao, ILogger<AbstractUpdateService<T, T, T>> logger) : base(dao, logger)
    {
    }
}
