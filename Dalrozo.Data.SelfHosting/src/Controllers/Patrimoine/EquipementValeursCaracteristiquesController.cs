/*
 * Serves EquipementValeurCaracteristique records to a mobile client as
 * EquipementValeurCaracteristiqueMobile DTOs, and Post and Put both act as upserts keyed on
 * PatrimoineId and CaracteristiqueId. Post first looks for a record with that pair and, if one
 * exists, hands the DTO to Put. Otherwise it maps the DTO, rewrites dates earlier than 1753,
 * inserts, fills list children, calls OnAdded, saves, logs and calls OnAfterAdded. Put finds the
 * record by Id or by the same pair, or maps a new one if neither matches, then runs the same date,
 * child, hook, save and log sequence with the update hooks. GetFile returns a stored file by the
 * name the service gives.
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
    public class EquipementValeursCaracteristiquesController : DalrozoDTOController<IEquipementValeursCaracteristiquesService, EquipementValeurCaracteristique, EquipementValeurCaracteristiqueMobile>
    {
        /// <summary>
        /// Only GetFile uses it.
        /// </summary>
        private IFilesService m_fileService;
        /// <summary>
        /// Fetches CaracteristiqueListe by id for children that arrive without it.
        /// </summary>
        private ICaracteristiqueListesService m_caracteristiqueListesService;

        public EquipementValeursCaracteristiquesController(IContext context, IEquipementValeursCaracteristiquesService service, IFilesService fileService, ICaracteristiqueListesService caracteristiqueListesService)
    : base(context, service)
    {
        m_fileService = fileService;
        m_caracteristiqueListesService = caracteristiqueListesService;
    }

    protected override bool CanPost
    {
        get { return true; }
    }

    protected override bool CanPut
    {
        get { return true; }
    }

    /// <summary>
    /// Unlike the element controller, this returns the entity query itself rather than a projection
    /// to the mobile DTO.
    /// </summary>
    [HttpGet]
    [ActionName("PatrimoineId")]
    public IQueryable<EquipementValeurCaracteristique> GetByPatrimoineId(int patrimoineId)
    {
        return Service.GetByPatrimoineId(patrimoineId);
    }

    [HttpPost]
    [ActionName("Default")]
    [License("Créer", false)]
    public override HttpResponseMessage Post(EquipementValeurCaracteristiqueMobile dto)
    {
      // Post does not read CanPost. It first searches for a record with the same PatrimoineId and
      // CaracteristiqueId, passing null for the other three criteria.
      IQueryable<EquipementValeurCaracteristique> elements = Service.GetByCriteres(dto.PatrimoineId, null, null, null, dto.CaracteristiqueId);

      // When several records match, the first one returned wins. Its Id is copied onto the DTO and
      // onto every child list item, so Put loads that record by Id and the children point at it.
      if (elements != null && elements.Count() > 0)
      {
        dto.Id = elements.First().Id;
        if (dto.EquipementValeurCaracteristiqueListes != null && dto.EquipementValeurCaracteristiqueListes.Count > 0)
        {
          foreach (EquipementValeurCaracteristiqueListe valeurCaracteristiqueListe in dto.EquipementValeurCaracteristiqueListes)
          {
            valeurCaracteristiqueListe.EquipementValeurCaracteristiqueId = dto.Id;
          }
        }
        // On this path none of the code below runs; Put applies its own date, child and save
        // handling.
        return Put(dto);
      }

      EquipementValeurCaracteristique entity = AutoMapper.Mapper.Map<EquipementValeurCaracteristique>(dto);

      //if we need Id for logMobile (if model type is inherit, there is no unique Id)
      IContext context = Context;

      // Si date de fin de garantie ormis jusqu'en 1753
      // Ces valeurs sont celles des cellules en anglais en formulaire
      if (entity.ValeurDate != null && entity.ValeurDate.Value < new DateTime(1753, 1, 1))
      {
        // Only dates before 1 January 1753 reach this point. Four specific years are moved into
        // the 2000s with month and day kept, so 0202-05-14 becomes 2020-05-14. Every other such
        // date becomes 2000-01-01, so 0001-01-01 ends up as 2000-01-01. Dates from 1753 on are
        // left as sent.
        if (entity.ValeurDate.Value.Year == 202)
          entity.ValeurDate = new DateTime(2020, entity.ValeurDate.Value.Month, entity.ValeurDate.Value.Day);
        else if (entity.ValeurDate.Value.Year == 201)
          entity.ValeurDate = new DateTime(2021, entity.ValeurDate.Value.Month, entity.ValeurDate.Value.Day);
        else if (entity.ValeurDate.Value.Year == 219)
          entity.ValeurDate = new DateTime(2019, entity.ValeurDate.Value.Month, entity.ValeurDate.Value.Day);
        else if (entity.ValeurDate.Value.Year == 204)
          entity.ValeurDate = new DateTime(2024, entity.ValeurDate.Value.Month, entity.ValeurDate.Value.Day);
        else
          entity.ValeurDate = new DateTime(2000, 1, 1);
      }

      // Insert comes after the date rewrite, so the corrected value is the one stored.
      entity = context.Insert<EquipementValeurCaracteristique>(entity, true);

            //populate child caracteristique list
            //if type caracteristique is a paire OR isnt a caracteristique. Gérer par le controler : tout faux autant tout altérer
            if (entity.Caracteristique != null)
            {
                // For a list-typed characteristic the DTO's children replace the mapped ones and
                // any missing CaracteristiqueListe is fetched by id; a null list is walked as
                // empty.
                if (entity.Caracteristique.TypeValeurCaracteristique == TypeValeurCaracteristique.Liste)
                {
                    entity.EquipementValeurCaracteristiqueListes = dto.EquipementValeurCaracteristiqueListes;
                    foreach (EquipementValeurCaracteristiqueListe equipementValeurCaracteristiqueListe in entity.EquipementValeurCaracteristiqueListes ?? Enumerable.Empty<EquipementValeurCaracteristiqueListe>())
                    {
                        if (equipementValeurCaracteristiqueListe.CaracteristiqueListe == null)
                        {
                            equipementValeurCaracteristiqueListe.CaracteristiqueListe = m_caracteristiqueListesService.GetById(equipementValeurCaracteristiqueListe.CaracteristiqueListeId);
                        }
                    }
                }
            }
            else if (dto.EquipementValeurCaracteristiqueListes != null && dto.EquipementValeurCaracteristiqueListes.Count > 0)
            {
                // Without a Caracteristique, the DTO's children are taken only if there is at
                // least one.
                entity.EquipementValeurCaracteristiqueListes = dto.EquipementValeurCaracteristiqueListes;
                foreach (EquipementValeurCaracteristiqueListe equipementValeurCaracteristiqueListe in entity.EquipementValeurCaracteristiqueListes)
                {
                    if (equipementValeurCaracteristiqueListe.CaracteristiqueListe == null)
                    {
                        equipementValeurCaracteristiqueListe.CaracteristiqueListe = m_caracteristiqueListesService.GetById(equipementValeurCaracteristiqueListe.CaracteristiqueListeId);
                    }
                }
            }

            // OnAdded runs before the save; OnAfterAdded runs only after both the save and the
            // Done log succeed.
            Service.OnAdded(entity);
            try
      {
        context.SaveChanges();
        //add log to mobile log table
        AddMobileLog(context, entity, EntityState.Added, MobileLogStatus.Done, Service.UtilisateursService, "");

        // If OnAfterAdded throws, the catch below still runs, so a Failed entry follows the Done
        // one and the exception propagates.
        Service.OnAfterAdded(entity);
      }
      catch (Exception e)
      {
        AddMobileLog(context, entity, EntityState.Added, MobileLogStatus.Failed, Service.UtilisateursService, "");
        throw e;
      }
      // The response is built from the entity returned by Insert after the save.
      return CreatePostResponse(AutoMapper.Mapper.Map<EquipementValeurCaracteristiqueMobile>(entity));
    }

        [HttpPut]
        [ActionName("Default")]
        [License("Modifier", false)]
        public override HttpResponseMessage Put(EquipementValeurCaracteristiqueMobile dto)
        {
            if (!CanPut)
                throw new NotImplementedException();

            EquipementValeurCaracteristique entity = null;

            // A positive Id is used as the key to load with tracking. Zero or a negative Id falls
            // back to the same PatrimoineId and CaracteristiqueId search Post uses, taking the
            // first match.
            if (dto.Id > 0)
            {
                entity = Service.GetByIdWithTracking(dto.Id);
            }
            else
            {
                IQueryable<EquipementValeurCaracteristique> elements = Service.GetByCriteres(dto.PatrimoineId, null, null, null, dto.CaracteristiqueId);
                if (elements != null && elements.Count() > 0)
                {
                    entity = elements.First();
                }
            }

            //update fields
            DateTime lastLocalTimeStamp = DateTime.Now; //arbitrary default value
            // For a found record its stored TimeStamp is kept and the DTO is mapped onto it. When
            // nothing matched, a new entity is mapped, takes the current local time as TimeStamp,
            // and is still passed to Update rather than Insert.
            if (entity != null)
            {
                lastLocalTimeStamp = entity.TimeStamp;

                AutoMapper.Mapper.Map<EquipementValeurCaracteristiqueMobile, EquipementValeurCaracteristique>(dto, entity);
            }
            else
                entity = AutoMapper.Mapper.Map<EquipementValeurCaracteristique>(dto);

            // Si date de fin de garantie ormis jusqu'en 1753
            // Ces valeurs sont celles des cellules en anglais en formulaire
            if (entity.ValeurDate != null && entity.ValeurDate.Value < new DateTime(1753, 1, 1))
            {
                // The same pre-1753 rewrite as in Post, needed here as well because Put is also
                // called directly and not only from Post.
                if (entity.ValeurDate.Value.Year == 202)
                    entity.ValeurDate = new DateTime(2020, entity.ValeurDate.Value.Month, entity.ValeurDate.Value.Day);
                else if (entity.ValeurDate.Value.Year == 201)
                    entity.ValeurDate = new DateTime(2021, entity.ValeurDate.Value.Month, entity.ValeurDate.Value.Day);
                else if (entity.ValeurDate.Value.Year == 219)
                    entity.ValeurDate = new DateTime(2019, entity.ValeurDate.Value.Month, entity.ValeurDate.Value.Day);
                else if (entity.ValeurDate.Value.Year == 204)
                    entity.ValeurDate = new DateTime(2024, entity.ValeurDate.Value.Month, entity.ValeurDate.Value.Day);
                else
                    entity.ValeurDate = new DateTime(2000, 1, 1);
            }

            // Set after the mapping so the DTO cannot change TimeStamp; for a found record this
            // puts back its previous value.
            entity.TimeStamp = lastLocalTimeStamp;

            IContext context = Context;

            //populate child caracteristique list
            if (entity.Caracteristique != null)
            {
                // Unlike the element controller's Put, children are also taken here when
                // Caracteristique is null and the DTO carries at least one.
                if (entity.Caracteristique.TypeValeurCaracteristique == TypeValeurCaracteristique.Liste)
                {
                    entity.EquipementValeurCaracteristiqueListes = dto.EquipementValeurCaracteristiqueListes;
                    foreach (EquipementValeurCaracteristiqueListe equipementValeurCaracteristiqueListe in entity.EquipementValeurCaracteristiqueListes ?? Enumerable.Empty<EquipementValeurCaracteristiqueListe>())
                    {
                        if (equipementValeurCaracteristiqueListe.CaracteristiqueListe == null)
                        {
                            equipementValeurCaracteristiqueListe.CaracteristiqueListe = m_caracteristiqueListesService.GetById(equipementValeurCaracteristiqueListe.CaracteristiqueListeId);
                        }
                    }
                }
            }
            else if (dto.EquipementValeurCaracteristiqueListes != null && dto.EquipementValeurCaracteristiqueListes.Count > 0)
            {
                entity.EquipementValeurCaracteristiqueListes = dto.EquipementValeurCaracteristiqueListes;
                foreach (EquipementValeurCaracteristiqueListe equipementValeurCaracteristiqueListe in entity.EquipementValeurCaracteristiqueListes)
                {
                    if (equipementValeurCaracteristiqueListe.CaracteristiqueListe == null)
                    {
                        equipementValeurCaracteristiqueListe.CaracteristiqueListe = m_caracteristiqueListesService.GetById(equipementValeurCaracteristiqueListe.CaracteristiqueListeId);
                    }
                }
            }

            // Update's returned entity is the one passed to the hooks, the logs and the response.
            entity = context.Update(entity);
            Service.OnUpdated(entity);
            try
            {
                context.SaveChanges();
                //add log to mobile log table
                AddMobileLog(context, entity, EntityState.Modified, MobileLogStatus.Done, Service.UtilisateursService, "");

                // Runs only after a successful save and Done log; if it throws, a Failed entry is
                // logged as well and the exception is rethrown.
                Service.OnAfterUpdated(entity);
            }
            catch (Exception e)
            {
                AddMobileLog(context, entity, EntityState.Modified, MobileLogStatus.Failed, Service.UtilisateursService, "");
                throw e;
            }
            return CreatePostResponse(AutoMapper.Mapper.Map<EquipementValeurCaracteristiqueMobile>(entity));
        }

        [HttpGet]
        [ActionName("GetFile")]
        public HttpResponseMessage GetFile(int id)
        {
            // A blank or missing name gives a 500 response with the FichierInexistant message
            // instead of a file.
            string name = Service.GetFileName(id);
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new HttpResponseException(new HttpResponseMessage(HttpStatusCode.InternalServerError)
                {
                    Content = new StringContent(Dalrozo.Data.Strings.FichierInexistant)
                });
            }
            return m_fileService.Get(this.Request, name);
        }
  }
}
