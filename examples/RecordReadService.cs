/*
 * Read service for any record kind, the record serving as output model, entity and filter.
 */
using BlazorParameter.Back.Services.Implementations;
using Microsoft.Extensions.Logging;
using Nabu.Data;

namespace BlazorParameter.Example;
public class RecordReadService<T> : AbstractReadService<T, T, T>
    where T : Record<T>, new()
{
    public RecordReadService(IDao dao, ILogger<AbstractReadService<T, T, T>> logger) : base(dao, logger)
    {
    }
}
