/*
 * Delete service for any record kind, the record serving as filter and entity both.
 */
using BlazorParameter.Back.Services.Implementations;
using Microsoft.Extensions.Logging;
using Nabu.Data;

namespace BlazorParameter.Example;
public class RecordDeleteService<T> : AbstractDeleteService<T, T>
    where T : Record<T>, new()
{
    public RecordDeleteService(IDao dao, ILogger<AbstractDeleteService<T, T>> logger) : base(dao, logger)
    {
    }
}
