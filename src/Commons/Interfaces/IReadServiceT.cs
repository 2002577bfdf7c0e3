/*
 * Typed form of IReadService; the tests show Total counting every match even where Read returns
 * one page.
 */
using System.Security.Claims;

namespace BlazorParameter.Commons.Interfaces;
public interface IReadService<TApiData, TEntity, TFilter>
{
    Task<IEnumerable<TApiData>> Read(TFilter filter, ClaimsPrincipal identifiant = null);

    Task<int> Total(TFilter filter, ClaimsPrincipal identifiant = null);
}
