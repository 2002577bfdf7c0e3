/*
 * Drives ParameterBackService as the example registers it, over a fresh InMemoryDao per test,
 * mostly through the by-name overloads; the shared data is Germany, used by Berlin, and France,
 * used by nothing.
 */
using BlazorParameter.Back.Services.Interfaces;
using BlazorParameter.Commons.DataObjects;
using BlazorParameter.Commons.Enums;
using BlazorParameter.Commons.Exceptions;
using BlazorParameter.Example;
using Microsoft.Extensions.DependencyInjection;
using Nabu.Data;

namespace BlazorParameter.Back.Tests;
/// <summary>
/// The settings screen's jobs, through ParameterBackService as the example joins it.
/// </summary>
public class ParameterBackServiceTests
{
    private const string CountryType = "BlazorParameter.Example.Country";
    private const string CityType = "BlazorParameter.Example.City";
    private static readonly string AssemblyName = typeof(Country).Assembly.GetName().Name;

    private readonly InMemoryDao dao = new();
    private readonly IParameterBackService service;

    public ParameterBackServiceTests()
    {
        // Built over this instance's dao, so StoredCountries sees the service's writes.
        service = SettingsScreenServices.Build(dao).GetRequiredService<IParameterBackService>();
    }

    private Task Save(string type, string json) => service.AddOrUpdate(type, AssemblyName, json);

    private async Task SaveGermanyWithBerlinAndFrance()
    {
        await Save(CountryType, """{"Id":"de","Code":"DE","Name":"Germany"}""");
        await Save(CountryType, """{"Id":"fr","Code":"FR","Name":"France"}""");
        // Berlin links to de, which keeps Germany from being deleted.
        await Save(CityType, """{"Id":"b","Name":"Berlin","CountryId":"de"}""");
    }

    private async Task<List<Country>> StoredCountries() => await dao.ListAsync(new Specification<Country>());

    [Fact]
    public void Header_DescribesColumnsActionsAndChildren()
    {
        var country = service.GetParameterHeader(CountryType, AssemblyName);
        Assert.True(country.Addable);
        Assert.True(country.Deletable);
        // Only ParameterEdit properties become columns, in declaration order, so Id is absent.
        Assert.Equal(new[] { "Code", "Name", "Continent" }, country.EntityHeaders.Select(h => h.PropertyName));
        Assert.Equal(new[] { true, false, false }, country.EntityHeaders.Select(h => h.IsRequired));
        // From Country's ParameterHierarchy: the child type name maps to its foreign key.
        Assert.Equal("CountryId", country.ChildsData[CityType]);

        var city = service.GetParameterHeader(typeof(City));
        Assert.True(city.Addable);
        Assert.False(city.Deletable);
        var select = city.EntityHeaders.Single(h => h.Name == "Country");
        // Name is the DisplayName, PropertyName the property; a column without ParameterDocType
        // gets "*".
        Assert.Equal((EParameterType.Select, "CountryId", "Country", "*"), (select.EParameterType, select.PropertyName, select.EntityAttributeName, select.DocTypes));
        Assert.Equal("pdf,png", city.EntityHeaders.Single(h => h.Name == "Map").DocTypes);
    }

    [Fact]
    public async Task Entities_CopyEditedValuesWithForeignDataAndDeletableFlags()
    {
        await SaveGermanyWithBerlinAndFrance();

        // The by-name overload returns object, so the cast names the kind.
        var cities = (ParameterEntitiesData<City>)await service.GetParameterEntities(CityType, AssemblyName);
        var berlin = Assert.Single(cities.Datas);
        Assert.Equal(("b", "Berlin", "de"), (berlin.Data.Id, berlin.Data.Name, berlin.Data.CountryId));
        // Country has no ParameterEdit, so it stays null; ForeignData keys its display, taken from
        // Country.Name, by the column's DisplayName.
        Assert.Null(berlin.Data.Country);
        Assert.Equal("Germany", berlin.ForeignData["Country"]);
        Assert.True(berlin.CanBeDeleted);

        var countries = await service.GetParameterEntities<Country>();
        // Germany is used by Berlin; France is not.
        Assert.Equal(new[] { ("de", false), ("fr", true) }, countries.Datas.Select(d => (d.Data.Id, d.CanBeDeleted)));
    }

    [Fact]
    public async Task SelectValues_ListTheLinkedKindAndRefuseUnknownNames()
    {
        await SaveGermanyWithBerlinAndFrance();

        // For City's Country column: every country, keyed by Id, showing its Name.
        var choices = await service.GetSelectValues(CityType, AssemblyName, "Country");
        Assert.Equal(new Dictionary<string, string> { ["de"] = "Germany", ["fr"] = "France" }, choices);
        // GetSelectValues2 lists the kind's own records showing the named property, here Code.
        Assert.Equal("DE", (await service.GetSelectValues2<Country>("Code"))["de"]);
        // Mayor is neither a column of City nor a property of Country.
        await Assert.ThrowsAsync<ParametrableConfigurationException>(() => service.GetSelectValues<City>("Mayor"));
        await Assert.ThrowsAsync<ParametrableConfigurationException>(() => service.GetSelectValues2<Country>("Mayor"));
    }

    [Fact]
    public async Task AddOrUpdate_CreatesThenUpdatesTheStoredRecord()
    {
        // Without an Id the record is created, with a new GUID string as Id.
        await Save(CountryType, """{"Code":"DE","Name":"Germany"}""");
        var created = Assert.Single(await StoredCountries());
        Assert.True(Guid.TryParse(created.Id, out _));

        // An Id of a stored record updates it in place.
        await service.AddOrUpdate<Country>($$"""{"Id":"{{created.Id}}","Code":"DE","Name":"Deutschland"}""");
        // An Id stored nowhere creates a record with that Id; Name stays null.
        await Save(CountryType, """{"Id":"fr","Code":"FR"}""");

        var stored = await StoredCountries();
        Assert.Equal(new[] { (created.Id, "Deutschland"), ("fr", null) }, stored.Select(c => (c.Id, c.Name)));
    }

    [Fact]
    public async Task AddOrUpdate_RefusesEmptyRequiredFieldsAndUniqueClashes()
    {
        // Georgia in Asia takes Code GE and the Name-Continent pair.
        await Save(CountryType, """{"Id":"ge","Code":"GE","Name":"Georgia","Continent":"Asia"}""");

        // An empty string counts as missing for a required property.
        await Assert.ThrowsAsync<ParametrableRequiredException>(() => Save(CountryType, """{"Code":"","Name":"Chad"}"""));
        await Assert.ThrowsAsync<ParametrableRequiredException>(() => Save(CityType, """{"Name":"Tbilisi"}"""));
        // Code is alone in its default group, so a repeated Code clashes alone.
        await Assert.ThrowsAsync<ParametrableUniqueFieldException>(() => Save(CountryType, """{"Code":"GE"}"""));
        // Both group 1 values repeat, though Code differs.
        await Assert.ThrowsAsync<ParametrableUniqueFieldException>(() => Save(CountryType, """{"Code":"G2","Name":"Georgia","Continent":"Asia"}"""));
        // One field of a group alike is no clash, and a record does not clash with itself.
        await Save(CountryType, """{"Code":"US-GA","Name":"Georgia","Continent":"America"}""");
        // Same Id as the stored Georgia, so no clash with itself; it updates.
        await Save(CountryType, """{"Id":"ge","Code":"GE","Name":"Georgia","Continent":"Asia"}""");

        // Georgia in Asia and Georgia in America; the refused saves stored nothing.
        Assert.Equal(2, (await StoredCountries()).Count);
    }

    [Fact]
    public async Task AddOrUpdate_ReportsDataAccessFailures()
    {
        var failing = SettingsScreenServices.Build(new FailingDao()).GetRequiredService<IParameterBackService>();

        // The failure surfaces as a thrown ParametrableDatabaseException, not as a result.
        await Assert.ThrowsAsync<ParametrableDatabaseException>(() => failing.AddOrUpdate<Country>("""{"Code":"DE"}"""));
    }

    [Fact]
    public async Task Delete_RemovesOnlyWhatTheKindAndItsCheckerAllow()
    {
        await SaveGermanyWithBerlinAndFrance();

        // Berlin uses de, so the checker blocks it.
        await Assert.ThrowsAsync<ParametrableDeleteException>(() => service.Delete(CountryType, AssemblyName, "de"));
        await service.Delete(CountryType, AssemblyName, "fr");
        Assert.Equal("de", Assert.Single(await StoredCountries()).Id);

        // City lacks ParameterDelete, so even an unused city is refused.
        await Assert.ThrowsAsync<ParametrableConfigurationException>(() => service.Delete(CityType, AssemblyName, "b"));
        await Assert.ThrowsAsync<ParametrableConfigurationException>(() => service.Delete<City>("b"));
    }
}
