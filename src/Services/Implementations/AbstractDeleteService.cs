using BlazorParameter.Commons.Interfaces;
using Microsoft.Extensions.Logging;
using Nabu.Data;
using Nabu.Data.Models;
using System.Security.Claims;

namespace BlazorParameter.Back.Services.Implementations
{
    /// <summary>
    /// Base for delete services that remove every record matched by the filter.
    /// </summary>
    public abstract class AbstractDeleteService<TFilter, TEntity> : IDeleteService<TFilter, TEntity>, IDeleteService
        where TFilter : IFilter<TEntity>
        where TEntity : class, IEntity, new()
    {
        private IDao dao;
        private ILogger<AbstractDeleteService<TFilter, TEntity>> logger;

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="AbstractDeleteService{TFilter, TEntity}"/>
        /// </summary>
        protected AbstractDeleteService(IDao dao, ILogger<AbstractDeleteService<TFilter, TEntity>> logger)
        {
            this.dao = dao;
            this.logger = logger;
        }

        /// <summary>
        /// Supprime un ensemble d'éléments en se basant sur un filtre.
        /// </summary>
        /// <param name="filter">Filtre permettant de choisir les éléments à supprimer.</param>
        /// <param name="identifiant">Objet représentant l'identifiant de l'utilisateur réalisant l'opération</param>
        public virtual async Task<CRUDResult> Delete(TFilter filter, ClaimsPrincipal identifiant = null)
        {
            try
            {

                // Unlike update, the specification is built inside the try, so a faulty filter
                // also becomes an error result.
                Specification<TEntity> specification = filter.GetSpecification();
                // Every record the specification matches is removed, so a filter matching
                // everything deletes everything.
                await dao.DeleteAsync<TEntity>(specification);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, ex.Message);
                return CRUDResult.Error(ex);
            }

            return CRUDResult.Success();
        }

        /// <see cref="IDeleteService.Delete(object, ClaimsPrincipal)"/>
        public Task<CRUDResult> Delete(object filter, ClaimsPrincipal identifiant = null)
        {
            // A direct cast: a filter of another type throws InvalidCastException instead of
            // returning an error result.
            return Delete((TFilter)filter, identifiant);
        }
    }
}
