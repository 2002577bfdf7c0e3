/*
 * Builds the example's services over a dao and drives them through the untyped interfaces,
 * resolved by the service types a Country names, checking stored results, failure handling, paging
 * in Total and context mapping.
 */
using BlazorParameter.Back.Services.Implementations;
using BlazorParameter.Commons.Interfaces;
using BlazorParameter.Example;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Nabu.Data;

namespace BlazorParameter.Back.Tests;
/// <summary>
/// The CRUD service bases, through the example's services.
/// </summary>
public class CrudServiceTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test starts with an empty store.
    /// </summary>
    private readonly InMemoryDao dao = new();

    /// <summary>
    /// E.g. c =&gt; c.GetCreateServiceType() resolves ICreateService&lt;Country, Country&gt;; the
    /// cast to the untyped interface throws InvalidCastException unless the registered service
    /// implements it too.
    /// </summary>
    private static T Service<T>(IServiceProvider provider, Func<Country, Type> serviceType) => (T)provider.GetRequiredService(serviceType(new Country()));

    [Fact]
    public async Task Services_CreateReadUpdateAndDelete()
    {
        var provider = SettingsScreenServices.Build(dao);

        Assert.True((await Service<ICreateService>(provider, c => c.GetCreateServiceType()).Create(new Country { Id = "de", Code = "DE" })).Succeed);
        var update = provider.GetRequiredService<IUpdateService<Country, Country, Country>>();
        // The filter picks record de by Id; the data carries the new Code.
        Assert.True((await update.Update(new Country { Id = "de" }, new Country { Code = "D" })).Succeed);
        var read = Service<IReadService>(provider, c => c.GetReadServiceType());
        // A Country with a null Id matches every record, per Record.GetSpecification.
        Assert.Equal("D", Assert.Single(await read.Read<Country>(new Country())).Code);
        Assert.True((await Service<IDeleteService>(provider, c => c.GetDeleteServiceType()).Delete(new Country { Id = "de" })).Succeed);

        Assert.Empty(await dao.ListAsync(new Specification<Country>()));
    }

    [Fact]
    public async Task Services_ReturnWriteFailuresAndRethrowReadFailures()
    {
        var failing = new FailingDao { ReadsFail = true };
        var provider = SettingsScreenServices.Build(failing);

        var results = new[]
        {
            await Service<ICreateService>(provider, c => c.GetCreateServiceType()).Create(new Country()),
            await Service<IUpdateService>(provider, c => c.GetUpdateServiceType()).Update(new Country(), new Country()),
            await Service<IDeleteService>(provider, c => c.GetDeleteServiceType()).Delete(new Country())
        };
        // Write failures come back inside the result, the very exception the dao threw.
        Assert.All(results, r => Assert.Same(failing.Failure, r.ExceptionHandler));
        Assert.DoesNotContain(results, r => r.Succeed);

        var read = Service<IReadService>(provider, c => c.GetReadServiceType());
        // Reads instead let the same exception escape, unwrapped.
        Assert.Same(failing.Failure, await Assert.ThrowsAsync<IOException>(() => read.Read<Country>(new Country())));
        Assert.Same(failing.Failure, await Assert.ThrowsAsync<IOException>(() => read.Total(new Country())));
    }

    [Fact]
    public async Task Total_CountsEveryMatchWithPagingTurnedOff()
    {
        foreach (var code in new[] { "DE", "FR", "IT" })
            await dao.AddAsync(new Country { Id = code, Code = code });
        var reader = new FirstCountryReadService(dao);

        // The filter's page of Take 1 limits Read to one record of three.
        Assert.Single(await reader.Read(new FirstCountryFilter()));
        // Total ignores paging and counts all three.
        Assert.Equal(3, await reader.Total(new FirstCountryFilter()));
        // The object cast picks the untyped Total overload, which counts the same way.
        Assert.Equal(3, await reader.Total((object)new FirstCountryFilter()));
    }

    [Fact]
    public async Task ReadWithContext_MapsEachRecordWithTheContext()
    {
        await dao.AddAsync(new City { Id = "b", CountryId = "de" });
        var reader = new CityReadService(dao, NullLogger<AbstractReadService<City, City, City>>.Instance);
        // The context is given directly, not read from the store, so only the city needs storing.
        var countries = new Dictionary<string, Country> { ["de"] = new Country { Name = "Germany" } };

        // Map finds Germany by the city's CountryId "de".
        var city = Assert.Single(await reader.Read<City, Dictionary<string, Country>>(new City(), countries));
        Assert.Equal("Germany", city.Country.Name);
    }

    private class FirstCountryFilter : IFilter<Country>
    {
        public Specification<Country> GetSpecification() => new() { IsPagingEnabled = true, Take = 1 };
    }

    private class FirstCountryReadService : AbstractReadService<Country, Country, FirstCountryFilter>
    {
        public FirstCountryReadService(IDao dao) : base(dao, NullLogger<AbstractReadService<Country, Country, FirstCountryFilter>>.Instance)
        {
        }
    }
}
