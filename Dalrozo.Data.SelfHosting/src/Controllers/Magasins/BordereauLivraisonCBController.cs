/*
 * Serves BordereauLivraison records as BordereauLivraisonCB DTOs and adds four named actions. One
 * lists unfinished bordereaux, two apply batches of line and return updates, and one stores
 * signatures. Update batches are mapped from DTOs back to entities and passed to the service, then
 * committed with a single SaveChanges per request, so the whole batch succeeds or fails together.
 */
using Dalrozo.Data.DTOs.Magasins;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Services.Magasins;
using AutoMapper;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Magasins
{
    public class BordereauLivraisonCBController : DalrozoDTOController<IBordereauLivraisonService, BordereauLivraison, BordereauLivraisonCB>
    {
        #region Constructors and destructor

        public BordereauLivraisonCBController(IContext context,
                                              IBordereauLivraisonService bordereauLivraisonService,
                                              ISignaturesService signaturesService) : base(context, bordereauLivraisonService)
        {
            SignaturesService = signaturesService;
        }

        #endregion
        #region Properties

        private ISignaturesService SignaturesService { get; set; }

        #endregion
        [HttpGet]
        [ActionName("BordereauxNonTermines")]
        public IQueryable<BordereauLivraisonCB> GetBordereauxNonTermines()
        {
            // Project maps the service query to DTOs and the result stays an IQueryable, so the
            // database query runs only when the response is enumerated.
            return Project(Service.GetBordereauxNonTermines());
        }

        [HttpPost]
        [ActionName("UpdateLignes")]
        public HttpResponseMessage UpdateLignes(IEnumerable<BordereauLivraisonLigneCB> lignes)
        {
            // The whole DTO collection is mapped in one call; an empty collection still reaches
            // the service and SaveChanges.
            Service.UpdateLignes(Mapper.Map<IEnumerable<BordereauLivraisonLigne>>(lignes));
            Context.SaveChanges();
            // Returns 201 Created with no body even though existing lines are being updated.
            return Request.CreateResponse(HttpStatusCode.Created);
        }

        [HttpPost]
        [ActionName("UpdateRetours")]
        public HttpResponseMessage UpdateRetours(IEnumerable<BordereauLivLigneRetourCB> lignes)
        {
            Service.UpdateRetours(Mapper.Map<IEnumerable<BordereauLivLigneRetour>>(lignes));
            Context.SaveChanges();
            return Request.CreateResponse(HttpStatusCode.Created);
        }

        [HttpPost]
        [ActionName("InsertSignature")]
        public HttpResponseMessage InsertSignature(Signature signature)
        {
            var context = Context;
            // The Signature is inserted as received, with no DTO mapping. OnAdded runs on the
            // inserted entity before SaveChanges, so anything it changes is committed in the same
            // save.
            signature = context.Insert(signature, true);
            SignaturesService.OnAdded(signature);
            context.SaveChanges();

            return CreatePostResponse(signature);
        }
    }
}
