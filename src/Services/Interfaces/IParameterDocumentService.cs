/*
 * Contract for adding, fetching and deleting documents by id. Adding returns an IEntity, fetching
 * returns a pair of a string and the content stream, and each call takes an optional caller
 * identity.
 */
using Nabu.Data.Models;
using System;
using System.IO;
using System.Security.Claims;
using System.Threading.Tasks;

namespace BlazorParameter.Back.Services.Interfaces;
public interface IParameterDocumentService
{
    public Task<IEntity> AddDocument(string name, string mimeType, Stream data, string entityName, string assemblyName, ClaimsPrincipal? identifiant = null);

    public Task<Tuple<string, Stream>> GetDocument(string idDocument, ClaimsPrincipal? identifiant = null);


    public Task DeleteDocument(string idDocument, ClaimsPrincipal? identifiant= null) ;
}
