using BlazorParameter.Commons.Interfaces;
using Microsoft.Extensions.Logging;
using Nabu.Data;
using Nabu.Data.Extents;
using Nabu.Data.Models;
using Nabu.Data.Querying;
using System.Security.Claims;

namespace BlazorParameter.Back.Services.Implementations
{
    /// <summary>
    /// Base for read services; reads and counts rethrow after logging, unlike the change services
    /// which return results.
    /// </summary>
    public abstract class AbstractReadService<TApiData, TEntity, TFilter> : IReadService<TApiData, TEntity, TFilter>, IReadService
            where TApiData : class, IReadModel<TEntity, TApiData>, new()
            where TEntity : class, IEntity, new()
    where TFilter : IFilter<TEntity>
    {
        private IDao dao;
        private ILogger<AbstractReadService<TApiData, TEntity, TFilter>> logger;

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="AbstractReadService{TApiData, TEntity, TFilter}"/>
        /// </summary>
        protected AbstractReadService(IDao dao, ILogger<AbstractReadService<TApiData, TEntity, TFilter>> logger)
        {
            this.dao = dao;
            this.logger = logger;
        }

        /// <summary>
        /// Effectue une lecture permettant de récupérer un ensemble d'éléments renvoyés sous forme de liste.
        /// </summary>
        /// <param name="filter">Filtre permettant de choisir les éléments pour la lecture.</param>
        /// <param name="identifiant">Objet représentant l'identifiant de l'utilisateur réalisant l'opération</param>
        /// <returns>Une tâche pouvant renvoyer la liste des éléments trouvées lors de la lecture.</returns>
        public virtual async Task<IEnumerable<TApiData>> Read(TFilter filter, ClaimsPrincipal identifiant = null)
        {
            try
            {
                // The specification is built inside the try, so a faulty filter is logged as well
                // as rethrown.
                Specification<TEntity> specification = filter.GetSpecification();
                return await dao.SelectAsync<TEntity, TApiData>(specification);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, ex.Message);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// Same as the plain Read, but each record is mapped with the extra mapperContext, for
        /// output models that need more than the entity.
        /// </summary>
        public virtual async Task<IEnumerable<TContextApiData>> Read<TContextApiData, TContext>(TFilter filter, TContext mapperContext, ClaimsPrincipal identifiant = null)
            where TContextApiData : TApiData, ISelectMapperWithContext<TEntity, TContextApiData, TContext>, new()
        {
            try
            {
                Specification<TEntity> specification = filter.GetSpecification();
                return await dao.SelectAsync<TEntity, TContextApiData, TContext>(specification, mapperContext);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Effectue une lecture permettant de récupérer un ensemble d'éléments renvoyés sous forme de liste.
        /// </summary>
        /// <param name="filter">Filtre permettant de choisir les éléments pour la lecture.</param>
        /// <param name="identifiant">Objet représentant l'identifiant de l'utilisateur réalisant l'opération.</param>
        /// <returns>Une tâche pouvant renvoyer la liste des éléments trouvées lors de la lecture.</returns>
        public async Task<IEnumerable<T>> Read<T>(object filter, ClaimsPrincipal identifiant = null)
        {
            // The "as" cast yields null rather than throwing when T does not match TApiData's
            // element type, so callers get null instead of an error. A filter of the wrong type
            // still throws InvalidCastException.
            return await Read((TFilter)filter, identifiant) as IEnumerable<T>;
        }

        /// <summary>
        /// Effectue un comptage du nombre d'éléments correspondant au filtre.
        /// </summary>
        /// <param name="filter">Filtre permettant de choisir les éléments pour la lecture.</param>
        /// <param name="identifiant">Objet représentant l'identifiant de l'utilisateur réalisant l'opération</param>
        /// <returns>Une tâche pouvant renvoyer le nombre d'éléments.</returns>
        public virtual async Task<int> Total(TFilter filter, ClaimsPrincipal identifiant = null)
        {
            try
            {
                Specification<TEntity> specification = filter.GetSpecification();
                // Paging is turned off so the count covers every matching record, not just one
                // page; e.g. 230 matches with pages of 20 counts 230, not 20. This changes the
                // specification returned by the filter, so any caller reusing it sees paging
                // disabled.
                specification.IsPagingEnabled = false;
                return await dao.CountAsync<TEntity>(specification);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, ex.Message);
                throw;
            }
        }

        /// <see cref="IReadService.Total(object, ClaimsPrincipal)"/>
        public Task<int> Total(object filter, ClaimsPrincipal identifiant = null)
        {
            // A direct cast: a filter of another type throws InvalidCastException here, before
            // logging.
            return Total((TFilter)filter, identifiant);
        }
    }
}
