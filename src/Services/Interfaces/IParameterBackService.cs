/*
 * Contract for the back-end parameter service: headers, entity lists and select values, plus
 * add-or-update and delete. Most operations come in two forms, one naming the entity type by full
 * type name and assembly name, the other taking it as a generic argument. Every method takes an
 * optional ClaimsPrincipal that defaults to null.
 */
using BlazorParameter.Commons.DataObjects;
using BlazorParameter.Commons.Interfaces;
using Nabu.Data.Models;
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;

namespace BlazorParameter.Back.Services.Interfaces;
public interface IParameterBackService
{
    public ParameterHeaderData GetParameterHeader(string entityTypeFullName, string AssemblyName, ClaimsPrincipal? identifiant=null);

    public ParameterHeaderData GetParameterHeader(Type entityType, ClaimsPrincipal? identifiant = null);

    /// <summary>
    /// The non-generic form returns object because the entity type is only known at run time from
    /// the two name strings.
    /// </summary>
    public Task<object> GetParameterEntities(string entityTypeFullName, string AssemblyName, ClaimsPrincipal? identifiant = null);

    public Task<Dictionary<string, string>> GetSelectValues(string entityTypeFullName, string AssemblyName, string displayName, ClaimsPrincipal? identifiant = null);

    public Task<Dictionary<string, string>> GetSelectValues<T>(string displayName, ClaimsPrincipal? identifiant = null)
            where T : class, IParametrable, new();

    /// <summary>
    /// Unlike GetSelectValues&lt;T&gt;, T here must implement IEntity rather than IParametrable, so
    /// it serves entity types outside the parametrable set.
    /// </summary>
    public Task<Dictionary<string, string>> GetSelectValues2<T>(string displayName, ClaimsPrincipal? identifiant = null)
            where T : class, IEntity, new();


    public Task<ParameterEntitiesData<T>> GetParameterEntities<T>(ClaimsPrincipal? identifiant = null)
        where T : class, IParametrable, new();


    public Task AddOrUpdate(string entityTypeFullName, string AssemblyName, string serializedData, ClaimsPrincipal? identifiant = null);

    public Task AddOrUpdate<T>(string serializedData, ClaimsPrincipal? identifiant = null)
        where T : class, IParametrable, new();



    public Task Delete(string entityName, string assemblyName, string entityId, ClaimsPrincipal? identifiant = null);

    public Task Delete<T>(string entityId, ClaimsPrincipal? identifiant = null)
        where T : class, IParametrable, new();



}
