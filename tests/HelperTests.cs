/*
 * Checks CountryChecker and the AssemblyExtent helpers.
 */
using BlazorParameter.Back.DataChecker;
using BlazorParameter.Example;
using Nabu.Data;

namespace BlazorParameter.Back.Tests;
public class HelperTests
{
    [Fact]
    public async Task DataChecker_ReportsTheGivenIdsThatAreUsed()
    {
        var dao = new InMemoryDao();
        await dao.AddAsync(new City { Id = "b", CountryId = "de" });

        // Only ids some city's CountryId holds come back: fr is unused.
        Assert.Equal(new[] { "de" }, await new CountryChecker(dao).GetNonDeletable(new List<string> { "fr", "de" }));
    }

    [Fact]
    public void AssemblyExtent_LoadsTypesAndMakesGenericTypesOrNull()
    {
        // A null assembly throws ArgumentNullException.
        Assert.Throws<ArgumentNullException>(() => AssemblyExtent.GetLoadablesTypes(null));
        Assert.Contains(typeof(Country), typeof(Country).Assembly.GetLoadablesTypes());

        Assert.Equal(typeof(RecordReadService<Country>), typeof(RecordReadService<>).TryMakeGenericType(typeof(Country)));
        // string breaks RecordReadService's Record<T>, new() constraint, giving null instead of an
        // exception.
        Assert.Null(typeof(RecordReadService<>).TryMakeGenericType(typeof(string)));
        // Two type arguments for a one-parameter generic also give null.
        Assert.Null(typeof(RecordReadService<>).TryMakeGenericType(typeof(Country), typeof(City)));
    }
}
