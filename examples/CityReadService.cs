/*
 * Each Read lists every stored country, keys them by Id and passes that dictionary as the context
 * of the base read, so each city's CountryId is looked up there.
 */
using BlazorParameter.Back.Services.Implementations;
using Microsoft.Extensions.Logging;
using Nabu.Data;
using System.Security.Claims;

namespace BlazorParameter.Example;
/// <summary>
/// Reads cities with their linked country, through the read with a mapper context.
/// </summary>
public class CityReadService : RecordReadService<City>
{
    private readonly IDao dao;

    public CityReadService(IDao dao, ILogger<AbstractReadService<City, City, City>> logger) : base(dao, logger)
    {
        this.dao = dao;
    }

    public override async Task<IEnumerable<City>> Read(City filter, ClaimsPrincipal identifiant = null)
    {
        // Two countries sharing an Id make ToDictionary throw ArgumentException.
        var countries = (await dao.ListAsync(new Specification<Country>())).ToDictionary(c => c.Id);
        return await Read<City, Dictionary<string, Country>>(filter, countries, identifiant);
    }
}
