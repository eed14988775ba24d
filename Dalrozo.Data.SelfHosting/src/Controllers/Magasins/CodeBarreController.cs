using Dalrozo.Data.Models.Commun.CodeBarre;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Magasins;
using CodeBarre.BusinessLayer;
using log4net;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Magasins
{
    /// <summary>
    /// Controleur Web API des Codes-Barres.
    /// </summary>
    public class CodeBarreController : DalrozoApiController<ICodeBarreService>
    {
        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="context">Contexte DALROZO.</param>
        /// <param name="codeBarreService">Service Web des Codes-Barres.</param>
        public CodeBarreController(IContext context, ICodeBarreService codeBarreService)
            : base(context, codeBarreService) { }

        #endregion CONSTRUCTEURS

        #region ACTIONNAME DEFAULT

        /// <summary>
        /// Enregistrement d'opérations.
        /// </summary>
        /// <param name="operations">Liste des opérations à enregistrer.</param>
        [ActionName("Default")]
        public HttpResponseMessage PostCodeBarre([FromBody]List<Operation> operations)
        {
            // The flag passed as false here differs from the Root action, which passes true; the
            // service alone decides what that flag changes, so keep the two actions distinct when
            // editing either.
            Service.AddOperations(operations, false);
            // Nothing is written until this call, so a failure inside AddOperations leaves the
            // database untouched; on success the whole list is saved together.
            Context.SaveChanges();

            // No null or empty check is made on this route, unlike the Root action, so an empty or
            // missing list still reaches the service and still answers Created.
            return new HttpResponseMessage(HttpStatusCode.Created);
        }

        #endregion ACTIONNAME DEFAULT

        #region ACTIONNAME ROOT

        /// <summary>
        /// Enregistrement d'opérations.
        /// </summary>
        /// <param name="root">Racine de la liste des opérations à enregistrer.</param>
        [ActionName("Root")]
        public HttpResponseMessage PostOperations([FromBody]OperationRoot root)
        {
            // A missing body, a missing list or an empty list all return NoContent without
            // touching the service or the context.
            if (root == null || root.Operations == null || root.Operations.Count == 0)
            {
                return new HttpResponseMessage(HttpStatusCode.NoContent);
            }

            // The flag is passed as true on this route only; the Default action passes false for
            // the same kind of list.
            Service.AddOperations(root.Operations, true);
            // Saving after the service call keeps every operation of the request in one save.
            Context.SaveChanges();

            // Created is returned only when the list had at least one entry.
            return new HttpResponseMessage(HttpStatusCode.Created);
        }

        #endregion ACTIONNAME ROOT
    }
}
