/*
 * Typed form of IUpdateService, taking the filter as TFilter and the values as TApiData.
 */
using Nabu.Data.Models;
using System.Security.Claims;

namespace BlazorParameter.Commons.Interfaces;
public interface IUpdateService<TApiData, TEntity, TFilter>
{
    Task<CRUDResult> Update(TFilter filter, TApiData data, ClaimsPrincipal identifiant = null);
}
