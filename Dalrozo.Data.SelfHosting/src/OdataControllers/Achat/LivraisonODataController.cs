using Dalrozo.Data.DTOs.Odata.Achats;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Services.Achats;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;

namespace Dalrozo.Data.SelfHosting.OdataControllers.Achat
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq.Expressions;
    using System.Web.Http;
    using Microsoft.AspNet.OData;
    using Dalrozo.Data.DTOs.Odata.Achats;
    using Dalrozo.Data.Models.Achats;
    using Dalrozo.Data.Services.Achats;
    using Dalrozo.Data.Services.Patrimoine;
    using System;
    using System.Net;
    using System.Net.Http;
    using Microsoft.AspNet.OData.Routing;
    using Microsoft.AspNet.OData.Query;
    using Dalrozo.Data.Models.Commun;
    using AutoMapper;
    using Dalrozo.Data.Services.ParcAuto;
    using Dalrozo.Data.Models.ParcAuto;


    /// <summary>
    /// Conttrôleur des livraisons des commandes
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class LivraisonODataController : DalrozoODataController<IBonLivraisonService, BonDeLivraison, LivraisonOdataDTO>
    {
        /// <summary>
        /// Contrôleur des bon de livraison des commandes
        /// </summary>
        /// <param name="context">Le context de connexion a la bdd</param>
        /// <param name="livraisonService">Le service des bons de livraison</param>
        public LivraisonODataController(IContext context, IBonLivraisonService livraisonService) : base(context, livraisonService)
        {

        }

        /// <summary>
        /// Met à jour l'état service fait d'un bon de livraison
        /// </summary>
        /// <param name="key">Identifiant du bon de livraison</param>
        /// <param name="parameters">Paramètres de l'action, dont code_etat_service_fait</param>
        /// <returns>La réponse HTTP</returns>
        [HttpPost]
        public HttpResponseMessage ServiceFait(
                [FromODataUri] int key, 
                ODataActionParameters parameters
            )
        {
            // Created up front, then replaced by the entity returned by Update.
            BonDeLivraison entity = new BonDeLivraison();
            if (!ModelState.IsValid)
            {
                // An invalid model state answers 400 Bad Request with the model state errors.
                var response = Request.CreateErrorResponse(HttpStatusCode.BadRequest, ModelState);

                return response;
            }

            // The unboxing cast needs the parameter to be present and boxed as an int. Otherwise a
            // KeyNotFoundException or InvalidCastException leaves the action.
            int code_etat_service_fait = (int)parameters["code_etat_service_fait"];

            try
            {
                var bonLivraison = Service.GetById(key);
                // Narrowed through short before the enum conversion. In the default unchecked
                // context out-of-range values wrap, for example 65537 becomes 1.
                bonLivraison.EtatServiceFait = (eEtatServiceFait)(short)code_etat_service_fait;
                // Local server time, not UTC.
                bonLivraison.DateServiceFait = DateTime.Now;
                // The order is update, then the OnUpdated hook, then SaveChanges, so anything the
                // hook changes is saved in the same call.
                entity = Context.Update<BonDeLivraison>(bonLivraison);
                Service.OnUpdated(entity);
                Context.SaveChanges();
            }
            catch
            {
                throw;
            }

            // The DTO is mapped from the entity returned by Update, not from the fetched instance.
            return CreatePostResponse(Mapper.Map<LivraisonOdataDTO>(entity));
        }
    }
}
