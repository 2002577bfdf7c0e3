using BlazorParameter.Back.Services.Implementations;
using BlazorParameter.Back.Services.Interfaces;
using BlazorParameter.Commons.DataChecker;
using Microsoft.Extensions.DependencyInjection;
using Nabu.Data;

namespace BlazorParameter.Example;
/// <summary>
/// Joins the library's services, the example's record kinds and the given data access, as the
/// settings screen's host does.
/// </summary>
public static class SettingsScreenServices
{
    public static ServiceProvider Build(IDao dao)
    {
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddSingleton(dao);
        services.AddTransient<IParameterBackService, ParameterBackService>();
        AddKind<Country, RecordReadService<Country>>(services);
        AddKind<City, CityReadService>(services);
        services.AddTransient<IDataChecker<Country>, CountryChecker>();
        return services.BuildServiceProvider();
    }

    /// <summary>
    /// Registers the kind's four services under the types that the kind names.
    /// </summary>
    private static void AddKind<T, TReadService>(IServiceCollection services)
        where T : Record<T>, new()
    {
        var kind = new T();
        services.AddScoped(kind.GetCreateServiceType(), typeof(RecordCreateService<T>));
        services.AddScoped(kind.GetReadServiceType(), typeof(TReadService));
        services.AddScoped(kind.GetUpdateServiceType(), typeof(RecordUpdateService<T>));
        services.AddScoped(kind.GetDeleteServiceType(), typeof(RecordDeleteService<T>));
    }
}
