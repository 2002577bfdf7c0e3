using BlazorParameter.Commons.Interfaces;
using Microsoft.Extensions.Logging;
using Nabu.Data;
using Nabu.Data.Models;
using System.Security.Claims;

namespace BlazorParameter.Back.Services.Implementations
{
    /// <summary>
    /// Base for update services that patch every record matched by the filter with values from the
    /// update model.
    /// </summary>
    public abstract class AbstractUpdateService<TApiData, TEntity, TFilter> : IUpdateService<TApiData, TEntity, TFilter>, IUpdateService
        where TApiData : IUpdateModel<TEntity>
        where TEntity : class, IEntity, new()
        where TFilter : IFilter<TEntity>
    {
        private IDao dao;
        private ILogger<AbstractUpdateService<TApiData, TEntity, TFilter>> logger;

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="AbstractUpdateService{TApiData, TEntity, TFilter}"/>.
        /// </summary>
        protected AbstractUpdateService(IDao dao, ILogger<AbstractUpdateService<TApiData, TEntity, TFilter>> logger)
        {
            this.dao = dao;
            this.logger = logger;
        }

        /// <summary>
        /// Met à jour une liste d'éléments en se basant sur un filtre.
        /// </summary>
        /// <param name="filter">Filtre permettant de choisir les éléments à mettre à jour et indiquant leurs nouvelles valeurs.</param>
        /// <param name="data">Les données brutes permettant de mettre à jour les éléments.</param>
        /// <param name="identifiant">Objet représentant l'identifiant de l'utilisateur réalisant l'opération</param>
        public virtual async Task<CRUDResult> Update(TFilter filter, TApiData data, ClaimsPrincipal identifiant = null)
        {
            // The specification is built outside the try, so a failure in the filter propagates
            // instead of becoming an error result.
            Specification<TEntity> specification = filter.GetSpecification();

            try
            {
                // data.GetEntity is passed as a method, not called here, so the patch step decides
                // when and how it is used.
                await dao.ApplyPatchAsync<TEntity>(specification, data.GetEntity);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, ex.Message);
                // Patch failures come back as an EntityError result rather than the plain Error
                // that create and delete return.
                return CRUDResult.EntityError(ex);
            }

            return CRUDResult.Success();
        }

        /// <see cref="IUpdateService.Update(object, object, ClaimsPrincipal)"/>
        public Task<CRUDResult> Update(object filter, object data, ClaimsPrincipal identifiant = null)
        {
            // Both arguments are cast directly; a mismatched type throws InvalidCastException
            // rather than returning a result.
            return Update((TFilter)filter, (TApiData)data, identifiant);
        }
    }
}
