using Nabu.Data.Models;
using System.Security.Claims;

namespace BlazorParameter.Commons.Interfaces;
/// <summary>
/// Delete service reached with the filter as an object.
/// </summary>
public interface IDeleteService
{
    Task<CRUDResult> Delete(object filter, ClaimsPrincipal identifiant = null);
}
