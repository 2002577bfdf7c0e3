using BlazorParameter.Back.DataChecker;
using Nabu.Data;

namespace BlazorParameter.Example;
/// <summary>
/// A country that a city uses must not be deleted.
/// </summary>
public class CountryChecker : DataChecker<Country>
{
    private readonly IDao dao;

    public CountryChecker(IDao dao)
    {
        this.dao = dao;
    }

    public override async Task<List<string>> GetNonDeletable(List<string> ids)
    {
        var cities = await dao.ListAsync(new Specification<City>());
        return ids.Where(id => cities.Any(c => c.CountryId == id)).ToList();
    }
}
