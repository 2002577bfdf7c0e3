/*
 * Typed form of ICreateService, taking the data as TApiData.
 */
using Nabu.Data.Models;
using System.Security.Claims;

namespace BlazorParameter.Commons.Interfaces;
public interface ICreateService<TApiData, TEntity>
{
    Task<CRUDResult> Create(TApiData data, ClaimsPrincipal identifiant = null);
}
