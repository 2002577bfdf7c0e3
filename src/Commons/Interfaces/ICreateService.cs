using Nabu.Data.Models;
using System.Security.Claims;

namespace BlazorParameter.Commons.Interfaces;
/// <summary>
/// Create service reached with the data as an object.
/// </summary>
public interface ICreateService
{
    Task<CRUDResult> Create(object data, ClaimsPrincipal identifiant = null);
}
