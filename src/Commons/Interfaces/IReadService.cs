using System.Security.Claims;

namespace BlazorParameter.Commons.Interfaces;
/// <summary>
/// Read service reached with the filter as an object.
/// </summary>
public interface IReadService
{
    Task<IEnumerable<T>> Read<T>(object filter, ClaimsPrincipal identifiant = null);

    Task<int> Total(object filter, ClaimsPrincipal identifiant = null);
}
