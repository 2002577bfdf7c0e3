using Nabu.Data.Models;
using System.Security.Claims;

namespace BlazorParameter.Commons.Interfaces;
/// <summary>
/// Update service reached with the filter and the data as objects.
/// </summary>
public interface IUpdateService
{
    Task<CRUDResult> Update(object filter, object data, ClaimsPrincipal identifiant = null);
}
