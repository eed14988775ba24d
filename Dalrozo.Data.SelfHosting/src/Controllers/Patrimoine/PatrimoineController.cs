/*
 * Serves patrimoine as PatrimoineDTO under the Patrimoine licence, with the list query fixed to
 * active equipment. The SIG lookup returns the matching patrimoine as trees. Matches are collected
 * by Id, those with an ancestor among the matches are dropped, and each remaining root has its
 * descendants filled recursively. The Flex action exposes the same lookup to form posts, and Photo
 * delegates to the service with the current request.
 */
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.DTOs.Commun;
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.Services.Patrimoine;
using AutoMapper;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.OData.Edm;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web.Http;
using System.Web.Http.Results;

namespace Dalrozo.Data.SelfHosting.Controllers.Patrimoine
{
    [License("Patrimoine", true)]
    public class PatrimoineController : DalrozoDTOController<IPatrimoineService, Dalrozo.Data.Models.Patrimoine.Patrimoine, PatrimoineDTO>
    {
        public PatrimoineController(IContext context, IPatrimoineService service) : base(context, service)
        {
        }

        protected override System.Linq.IQueryable<Models.Patrimoine.Patrimoine> Queries(DateTime? upsizeTs)
        {
            // Returns active Equipement patrimoine whatever upsizeTs holds.
            return Service.GetPatrimoineActif(TypePatrimoine.Equipement);
        }

        [HttpPost, ActionName("Flex"), License("SIGFlex", false)]
        public virtual HttpResponseMessage GetPatrimoineByCodeSIGForFlex(FormDataCollection parameters)
        {
            // codeSIG is read from the posted form fields. The lookup is a lazy iterator, so its
            // queries run only when the response content is enumerated.
            return Request.CreateResponse(HttpStatusCode.OK, GetPatrimoineByCodeSIG(parameters.Get("codeSIG")));
        }

        [HttpGet, ActionName("FromSIGCode"), License("SIG", false)]
        public virtual IEnumerable<PatrimoineDTO> GetPatrimoineByCodeSIG(string codeSIG)
        {
            // Get patrimoine
            var patrimoinesDTOById = new Dictionary<int, PatrimoineDTO>();
            // Dictionary.Add throws if the projection yields two DTOs with the same Id.
            foreach (var patrimoineDTO in Project(Service.GetByCodeSIG(codeSIG)))
                patrimoinesDTOById.Add(patrimoineDTO.Id, patrimoineDTO);

            // Find parents (with no parent in the list)
            var patrimoineDTOWithoutParentById = new Dictionary<int, PatrimoineDTO>();
            foreach (var kv in patrimoinesDTOById)
            {
                var patrimoineDTO = kv.Value;
                var isParent = true;
                // Walks up the parent chain with one GetById per level. The walk stops when a
                // lookup is null, a node has no parent, or an ancestor is among the matches.
                // Example: matches 1 (parent 5), 5 (no parent) and 9 (parent 7, whose parent is 5)
                // keep only 5 as a root.
                while (patrimoineDTO != null && patrimoineDTO.ParentId.HasValue)
                {
                    patrimoineDTO = Mapper.Map<PatrimoineDTO>(Service.GetById(patrimoineDTO.ParentId.Value));
                    if (patrimoineDTO != null && patrimoinesDTOById.Keys.Contains(patrimoineDTO.Id))
                    {
                        isParent = false;
                        break;
                    }
                }
                if (isParent)
                    patrimoineDTOWithoutParentById.Add(kv.Key, kv.Value);
            }

            // Build DTO, fetching children
            foreach (var patrimoineDTO in patrimoineDTOWithoutParentById.Values)
            {
                PopulateChildren(patrimoineDTO);
                yield return patrimoineDTO;
            }
        }

        /// <summary>
        /// Recursive and depth first, with one children query per node. A root's whole subtree is
        /// loaded before its DTO is yielded.
        /// </summary>
        private void PopulateChildren(PatrimoineDTO dto)
        {
            // Get children
            dto.Children = Project(Service.GetPatrimoineChildren(dto.Id)).ToList();

            // Fetch children's children
            foreach (var child in dto.Children)
                PopulateChildren(child);
        }

        [HttpGet, ActionName("Photo")]
        public HttpResponseMessage GetPhoto(int id)
        {
            return Service.GetPhoto(Request, id);
        }
    }
}
