/*
 * Looks up links between patrimony items and addresses through the context from the Service base.
 * GetByCriteres stacks optional filters onto a deferred, untracked query that runs only when the
 * caller enumerates it. The two list methods match caller-supplied lists against the link table
 * and return results at once.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Data.Entity.Infrastructure;
using Dalrozo.Data;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.DTOs.References;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class PatrimoineAdresseService : Service<PatrimoineAdresse>, IPatrimoineAdresseService
    {
        public PatrimoineAdresseService(IDbContext dbContext) : base(dbContext) { }

        public IQueryable<PatrimoineAdresse> GetByCriteres(int? patrimoineId, string numeroPatrimoine1, string numeroPatrimoine2, string codeSIG)
        {
            // Change detection is off only while the query is composed and is switched back on
            // before returning.
            Context.AutoDetectChangesEnabled = false;

            var patrimAdresses = Queries();

            // Filters are ANDed, and a null or empty argument skips its filter, so calling with
            // all arguments null returns every link row.
            if (patrimoineId.HasValue)
            {
                patrimAdresses = patrimAdresses.Where(pad => pad.PatrimoineId == patrimoineId);
            }

            if (!string.IsNullOrEmpty(numeroPatrimoine1))
            {
                // Both sides are upper-cased, so "ab12" matches a stored "AB12". Rows whose number
                // is null are excluded rather than compared.
                patrimAdresses = patrimAdresses.Where(pad => pad.Patrimoine.NumeroPatrimoine1 != null && pad.Patrimoine.NumeroPatrimoine1.ToUpper() == numeroPatrimoine1.ToUpper());
            }

            if (!string.IsNullOrEmpty(numeroPatrimoine2))
            {
                patrimAdresses = patrimAdresses.Where(pad => pad.Patrimoine.NumeroPatrimoine2 != null && pad.Patrimoine.NumeroPatrimoine2.ToUpper() == numeroPatrimoine2.ToUpper());
            }

            if (!string.IsNullOrEmpty(codeSIG))
            {
                // Each asset type is matched only on its own mapping characteristic, so a code
                // stored under another characteristic never matches. LINQ to Entities takes "as",
                // not a cast, to reach the members of a derived type.
                patrimAdresses = patrimAdresses.Where(pad =>
                   (pad.Patrimoine is Models.Patrimoine.Batiment && (pad.Patrimoine as Models.Patrimoine.Batiment).Caracteristiques.FirstOrDefault(pct => pct.CaracteristiqueId == (int)Models.Commun.CaracteristiqueEnum.CODE_BATIMENT_SIG && !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null)
                      || (pad.Patrimoine is Models.Patrimoine.EspaceVert && (pad.Patrimoine as Models.Patrimoine.EspaceVert).Caracteristiques.FirstOrDefault(pct => pct.CaracteristiqueId == (int)Models.Commun.CaracteristiqueEnum.CODE_ESPACE_VERT && !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null)
                      || (pad.Patrimoine is Models.Patrimoine.Voirie && (pad.Patrimoine as Models.Patrimoine.Voirie).Caracteristiques.FirstOrDefault(pct => pct.CaracteristiqueId == (int)Models.Commun.CaracteristiqueEnum.CODE_VOIRIE_SIG && !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null)
                );
            }

            Context.AutoDetectChangesEnabled = true;

            // Returned entities are not tracked, so edits made to them are not picked up by the
            // context unless they are attached first.
            return patrimAdresses.AsNoTracking();
        }

        public List<PatrimoineAdresse> GetPatrimoineAdresseFromAds(List<AdresseMobile> listAds)
        {
            Context.Initialize();

            // The local list is the outer source, so the join runs in memory over the enumerated
            // link set. An address linked to several items yields one row per link, and a repeated
            // address yields repeated rows.
            return
            (from Ad in listAds
             join Pad in Set<PatrimoineAdresse>().AsNoTracking() on Ad.Id equals Pad.AdresseId
             select Pad
            ).ToList();
        }

        public List<AdresseMobile> GetAdressesFromEqtIds(List<int> listEqtIds)
        {
            Context.Initialize();

            // Take(1) keeps at most one address per link and drops links that have no matching
            // address. A repeated item id repeats its addresses.
            return
            (from EqtId in listEqtIds
             join Pad in Set<PatrimoineAdresse>().AsNoTracking() on EqtId equals Pad.PatrimoineId
             join Ad in Set<Adresse>().AsNoTracking() on Pad.AdresseId equals Ad.Id into y
             from Ad in y.Take(1)
             select new AdresseMobile()
             {
                 // Only these six fields are copied, and any other AdresseMobile members keep
                 // their defaults.
                 Id = Ad.Id,
                 AdresseResume = Ad.AdresseResume,
                 TimeStamp = Ad.TimeStamp,
                 Adresse1 = Ad.Adresse1,
                 CodePostal = Ad.CodePostal,
                 Ville = Ad.Ville
             }
            ).ToList();
        }
    }
}
