/*
 * Typed form of IDeleteService, taking the filter as TFilter.
 */
using Nabu.Data.Models;
using System.Security.Claims;

namespace BlazorParameter.Commons.Interfaces;
public interface IDeleteService<TFilter, TEntity>
{
    Task<CRUDResult> Delete(TFilter filter, ClaimsPrincipal identifiant = null);
}
