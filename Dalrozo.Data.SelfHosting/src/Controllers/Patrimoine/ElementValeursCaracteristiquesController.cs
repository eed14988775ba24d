/*
 * Serves ElementDeclaratifPatrimoineValeurCaracteristique records to a mobile client as
 * ElementValeurCaracteristiqueMobile DTOs: it reads them by patrimoine id, creates them, updates
 * them and returns an attached file. Post and Put follow one sequence. They map the DTO onto an
 * entity with AutoMapper and, for list-typed characteristics, replace the child list with the
 * DTO's and fill any missing CaracteristiqueListe by id. They then call the service hook, save,
 * and write a mobile log entry marked Done or Failed. Each request works through the base
 * controller's Context and Service plus the two services injected here.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Controllers.Commun;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Patrimoine;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using System.Data.Entity;

namespace Dalrozo.Data.SelfHosting.Controllers.Patrimoine
{
    [IgnoreNullValuesFilter]
    public class ElementValeursCaracteristiquesController : DalrozoDTOController<IElementValeursCaracteristiquesService, ElementDeclaratifPatrimoineValeurCaracteristique, ElementValeurCaracteristiqueMobile>
    {
    /// <summary>
    /// Only GetFile uses it, to build the file response from a stored name.
    /// </summary>
    private IFilesService m_fileService;
    /// <summary>
    /// Looks up a child's CaracteristiqueListe from its CaracteristiqueListeId when the DTO leaves
    /// that navigation empty.
    /// </summary>
    private ICaracteristiqueListesService m_caracteristiqueListesService;

    public ElementValeursCaracteristiquesController(IContext context, IElementValeursCaracteristiquesService service, IFilesService fileService, ICaracteristiqueListesService caracteristiqueListesService)
      : base(context, service)
    {
        m_fileService = fileService;
        m_caracteristiqueListesService = caracteristiqueListesService;
    }

    /// <summary>
    /// Returns true, so the guard at the top of Post passes; CanPut does the same for Put.
    /// </summary>
    protected override bool CanPost
    {
      get { return true; }
    }

    protected override bool CanPut
    {
      get { return true; }
    }

    /// <summary>
    /// Filters by patrimoine id in the service and passes the query through Project, so the result
    /// is typed as the mobile DTO while staying an IQueryable.
    /// </summary>
    [HttpGet]
    [ActionName("PatrimoineId")]
    public IQueryable<ElementValeurCaracteristiqueMobile> GetByPatrimoineId(int patrimoineId)
    {
        return Project(Service.GetByPatrimoineId(patrimoineId));
  }

    [HttpPost]
    [ActionName("Default")]
    [License("Créer", false)]
    public override HttpResponseMessage Post(ElementValeurCaracteristiqueMobile dto)
    {
      if (!CanPost)
        throw new NotImplementedException();

            // Maps into a fresh entity that it creates itself, and that same instance is then
            // handed to Insert.
            ElementDeclaratifPatrimoineValeurCaracteristique entity = new ElementDeclaratifPatrimoineValeurCaracteristique();
            AutoMapper.Mapper.Map<ElementValeurCaracteristiqueMobile, ElementDeclaratifPatrimoineValeurCaracteristique>(dto, entity);

            //if we need Id for logMobile (if model type is inherit, there is no unique Id)
            IContext context = Context;
      // The entity Insert returns replaces the local reference, and it is this entity's
      // Caracteristique that decides below how the children are filled.
      entity = context.Insert<ElementDeclaratifPatrimoineValeurCaracteristique>(entity, true);
            
            //populate child caracteristique list
            //if type caracteristique is a paire OR isnt a caracteristique. Gérer par le controler : tout faux autant tout altérer
            if (entity.Caracteristique != null)
            {
                // For a list-typed characteristic the DTO's children overwrite whatever the
                // mapping set, and a null list is walked as empty. Any other type keeps the mapped
                // children untouched.
                if (entity.Caracteristique.TypeValeurCaracteristique == TypeValeurCaracteristique.Liste)
                {
                    entity.ElementDeclaratifValeurCaracteristiqueListes = dto.ElementDeclaratifValeurCaracteristiqueListes;
                    foreach (ElementDeclaratifValeurCaracteristiqueListe elementDeclaratifValeurCaracteristiqueListe in entity.ElementDeclaratifValeurCaracteristiqueListes ?? Enumerable.Empty<ElementDeclaratifValeurCaracteristiqueListe>())
                    {
                        if (elementDeclaratifValeurCaracteristiqueListe.CaracteristiqueListe == null)
                        {
                            elementDeclaratifValeurCaracteristiqueListe.CaracteristiqueListe = m_caracteristiqueListesService.GetById(elementDeclaratifValeurCaracteristiqueListe.CaracteristiqueListeId);
                        }
                    }
                }
            }
            else if (dto.ElementDeclaratifValeurCaracteristiqueListes != null && dto.ElementDeclaratifValeurCaracteristiqueListes.Count > 0)
            {
                // With no Caracteristique on the entity, the DTO's children are still taken, but
                // only when there is at least one; a null or empty list leaves the mapped value.
                entity.ElementDeclaratifValeurCaracteristiqueListes = dto.ElementDeclaratifValeurCaracteristiqueListes;
                foreach (ElementDeclaratifValeurCaracteristiqueListe elementDeclaratifValeurCaracteristiqueListe in entity.ElementDeclaratifValeurCaracteristiqueListes)
                {
                    if (elementDeclaratifValeurCaracteristiqueListe.CaracteristiqueListe == null)
                    {
                        elementDeclaratifValeurCaracteristiqueListe.CaracteristiqueListe = m_caracteristiqueListesService.GetById(elementDeclaratifValeurCaracteristiqueListe.CaracteristiqueListeId);
                    }
                }
            }

            // The hook runs before SaveChanges, so anything it changes is saved in the same call.
            Service.OnAdded(entity);
            // A Done log entry is written only after a successful save. On any exception a Failed
            // entry is written and the exception is rethrown, so the client still gets the error.
            try
      {
        context.SaveChanges();
        //add log to mobile log table
        AddMobileLog(context, entity, EntityState.Added, MobileLogStatus.Done, Service.UtilisateursService, "");
      }
      catch (Exception e)
      {
        AddMobileLog(context, entity, EntityState.Added, MobileLogStatus.Failed, Service.UtilisateursService, "");
        throw e;
      }
      // The response carries the entity's state after the save, mapped back to the DTO.
      return CreatePostResponse(AutoMapper.Mapper.Map<ElementValeurCaracteristiqueMobile>(entity));
    }

    [HttpPut]
    [ActionName("Default")]
    [License("Modifier", false)]
    public override HttpResponseMessage Put(ElementValeurCaracteristiqueMobile dto)
    {
      if (!CanPut)
        throw new NotImplementedException();

            ElementDeclaratifPatrimoineValeurCaracteristique entity = null;

            // Loads the stored record by dto.Id with tracking, and the mapping below writes onto
            // that same instance.
            entity = Service.GetByIdWithTracking(dto.Id);

            //update fields
            DateTime lastLocalTimeStamp = entity.TimeStamp;
            // TimeStamp is read before the mapping and written back after it, so whatever the
            // mapping put there is discarded and the stored value is what Update sees.
            AutoMapper.Mapper.Map<ElementValeurCaracteristiqueMobile, ElementDeclaratifPatrimoineValeurCaracteristique>(dto, entity);
            entity.TimeStamp = lastLocalTimeStamp;

            IContext context = Context;

            //populate child caracteristique list
            if (entity.Caracteristique != null && entity.Caracteristique.TypeValeurCaracteristique == TypeValeurCaracteristique.Liste)
            {
                // Unlike Post, this Put copies the DTO's children only for a list-typed
                // characteristic; when Caracteristique is null this block copies nothing.
                entity.ElementDeclaratifValeurCaracteristiqueListes = dto.ElementDeclaratifValeurCaracteristiqueListes;
                foreach (ElementDeclaratifValeurCaracteristiqueListe elementDeclaratifValeurCaracteristiqueListe in entity.ElementDeclaratifValeurCaracteristiqueListes ?? Enumerable.Empty<ElementDeclaratifValeurCaracteristiqueListe>())
                {
                    if (elementDeclaratifValeurCaracteristiqueListe.CaracteristiqueListe == null)
                    {
                        elementDeclaratifValeurCaracteristiqueListe.CaracteristiqueListe = m_caracteristiqueListesService.GetById(elementDeclaratifValeurCaracteristiqueListe.CaracteristiqueListeId);
                    }
                }
            }

            // Update's returned entity is used for the hook, the logs and the response; OnUpdated
            // runs before SaveChanges.
            entity = context.Update(entity);
            Service.OnUpdated(entity);
            try
            {
                context.SaveChanges();
                //add log to mobile log table
                AddMobileLog(context, entity, EntityState.Modified, MobileLogStatus.Done, Service.UtilisateursService, "");
            }
            catch (Exception e)
            {
                AddMobileLog(context, entity, EntityState.Modified, MobileLogStatus.Failed, Service.UtilisateursService, "");
                throw e;
            }
            return CreatePostResponse(AutoMapper.Mapper.Map<ElementValeurCaracteristiqueMobile>(entity));
        }

        [HttpGet]
        [ActionName("GetFile")]
        public HttpResponseMessage GetFile(int id)
        {
            // A null, empty or whitespace name gives a 500 response whose body is the
            // FichierInexistant resource string, and the file service is not called.
            string name = Service.GetFileName(id);
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new HttpResponseException(new HttpResponseMessage(HttpStatusCode.InternalServerError)
                {
                    Content = new StringContent(Dalrozo.Data.Strings.FichierInexistant)
                });
            }
            // Passes the current Request so the file service builds its response for this call.
            return m_fileService.Get(this.Request, name);
        }
  }
}
