/*
 * Create service for any record kind, the record serving as input model and entity both.
 */
using BlazorParameter.Back.Services.Implementations;
using Microsoft.Extensions.Logging;
using Nabu.Data;

namespace BlazorParameter.Example;
public class RecordCreateService<T> : AbstractCreateService<T, T>
    where T : Record<T>, new()
{
    public RecordCreateService(IDao dao, ILogger<AbstractCreateService<T, T>> logger) : base(dao, logger)
    {
    }
}
