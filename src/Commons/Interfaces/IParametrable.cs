namespace BlazorParameter.Commons.Interfaces;
/// <summary>
/// A record kind of the settings screen. Each Get*ServiceType gives the type under which the
/// kind's service is registered.
/// </summary>
public interface IParametrable
{
    string Id { get; set; }

    Type GetReadServiceType();

    Type GetCreateServiceType();

    Type GetUpdateServiceType();

    Type GetDeleteServiceType();
}
