/*
 * Base class for creating one entity: the typed Create turns the incoming model into an entity
 * through its GetEntity, passes it to the data-access object to add, and reports the outcome as a
 * CRUDResult. The untyped Create overload casts its argument and forwards to the typed one, so
 * callers holding only the non-generic interface follow the same path.
 */
using BlazorParameter.Commons.Interfaces;
using Microsoft.Extensions.Logging;
using Nabu.Data;
using Nabu.Data.Models;
using System.Security.Claims;

namespace BlazorParameter.Back.Services.Implementations
{
    public abstract class AbstractCreateService<TApiData, TEntity> : ICreateService<TApiData, TEntity>, ICreateService
        where TApiData : ICreateModel<TEntity>
        where TEntity : class, IEntity, new()
    {
        private IDao dao;
        private ILogger<AbstractCreateService<TApiData, TEntity>> logger;

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="AbstractCreateService{TApiData, TEntity}"/>.
        /// </summary>
        protected AbstractCreateService(IDao dao, ILogger<AbstractCreateService<TApiData, TEntity>> logger)
        {
            this.dao = dao;
            this.logger = logger;
        }

        /// <summary>
        /// Crée un nouvel élément.
        /// </summary>
        /// <param name="data">Les données brutes permettant de créer l'élément.</param>
        public virtual async Task<CRUDResult> Create(TApiData data, ClaimsPrincipal identifiant = null)
        {
            // GetEntity runs outside the try block, so an exception thrown there reaches the
            // caller instead of becoming an error result.
            TEntity entity = await data.GetEntity();
            try
            {
                await dao.AddAsync(entity);
            }
            catch (Exception ex)
            {
                // An add failure is logged and turned into an error result rather than rethrown.
                logger.LogError(ex, ex.Message);
                return CRUDResult.Error(ex);
            }

            return CRUDResult.Success();
        }

        /// <see cref="ICreateService.Create(object, ClaimsPrincipal)"/>
        public Task<CRUDResult> Create(object data, ClaimsPrincipal identifiant = null)
        {
            // An argument of the wrong type makes this cast throw InvalidCastException.
            return Create((TApiData)data, identifiant);
        }
    }
}
