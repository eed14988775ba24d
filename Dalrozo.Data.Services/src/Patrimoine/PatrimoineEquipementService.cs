/*
 * Builds mobile summaries of buildings, green spaces and roads for a list of equipment ids. Each
 * kind's coordinates are taken from the caller's characteristic values by fixed characteristic
 * ids. Three parallel queries each join the ids to equipment rows of one subtype read without
 * change tracking, then left-join latitude and longitude values. The three results are
 * concatenated into one array.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class PatrimoineEquipementService : Service<PatrimoineEquipement>, IPatrimoineEquipementService
    {
        public PatrimoineEquipementService(IDbContext dbContext)
            : base(dbContext)
        {

        }

        /// <summary>
        /// Ids that match no Batiment, EspaceVert or Voirie row produce nothing. An id listed twice
        /// yields its summary twice. A null listEQVC throws as soon as the first Where is called.
        /// </summary>
        public EquipementMobile[] GetEquipementsMobileFromEqt(List<int> listEqtIds, EquipementValeurCaracteristiqueMobile[] listEQVC)
        {
            this.Context.Initialize(false);

            // The ids 182 and 183 select the building coordinate values. Only CaracteristiqueId
            // and PatrimoineId take part in the match.
            var latitudeBatiment = listEQVC.Where(x => x.CaracteristiqueId == 182);
            var longitudeBatiment = listEQVC.Where(x => x.CaracteristiqueId == 183);
            // The outer source is the in-memory id list, so these joins run as LINQ to Objects
            // over the enumerated set. Each DefaultIfEmpty turns a missing value into null. For
            // example, building 5 with a latitude row but none for longitude gives Latitude set
            // and Longitude null. Two latitude rows for one id give two summaries.
            var batiments = from eqtId in listEqtIds
                            join eqts in this.Set<PatrimoineEquipement>().Where(x => x is Models.Patrimoine.Batiment).AsNoTracking() on eqtId equals eqts.Id
                            join latitude in latitudeBatiment on eqtId equals latitude.PatrimoineId
                            into lats
                            from latitude in lats.DefaultIfEmpty()
                            join longitude in longitudeBatiment on eqtId equals longitude.PatrimoineId
                            into longs
                            from longitude in longs.DefaultIfEmpty()
                            select new BatimentMobile
                            {
                                Id = eqts.Id,
                                TimeStamp = eqts.TimeStamp,
                                Latitude = latitude?.ValeurNumerique,
                                Longitude = longitude?.ValeurNumerique,
                                Observations = eqts.Observations
                            };

            // Same shape as the building query, with the ids 207 and 208 and EspaceVert rows.
            var latitudeEspaceVert = listEQVC.Where(x => x.CaracteristiqueId == 207);
            var longitudeEspaceVert = listEQVC.Where(x => x.CaracteristiqueId == 208);
            var espaceVerts = from eqtId in listEqtIds
                              join eqts in this.Set<PatrimoineEquipement>().Where(x => x is Models.Patrimoine.EspaceVert).AsNoTracking() on eqtId equals eqts.Id
                              join latitude in latitudeEspaceVert on eqtId equals latitude.PatrimoineId
                              into lats
                              from latitude in lats.DefaultIfEmpty()
                              join longitude in longitudeEspaceVert on eqtId equals longitude.PatrimoineId
                              into longs
                              from longitude in longs.DefaultIfEmpty()
                              select new EspaceVertMobile
                              {
                                  Id = eqts.Id,
                                  TimeStamp = eqts.TimeStamp,
                                  Latitude = latitude?.ValeurNumerique,
                                  Longitude = longitude?.ValeurNumerique,
                                  Observations = eqts.Observations
                              };

            // Same shape again, with the ids 308 and 309 and Voirie rows.
            var latitudeVoirie = listEQVC.Where(x => x.CaracteristiqueId == 308);
            var longitudeVoirie = listEQVC.Where(x => x.CaracteristiqueId == 309);
            var voiries = from eqtId in listEqtIds
                          join eqts in this.Set<PatrimoineEquipement>().Where(x => x is Models.Patrimoine.Voirie).AsNoTracking() on eqtId equals eqts.Id
                          join latitude in latitudeVoirie on eqtId equals latitude.PatrimoineId
                          into lats
                          from latitude in lats.DefaultIfEmpty()
                          join longitude in longitudeVoirie on eqtId equals longitude.PatrimoineId
                          into longs
                          from longitude in longs.DefaultIfEmpty()
                          select new VoirieMobile
                          {
                              Id = eqts.Id,
                              TimeStamp = eqts.TimeStamp,
                              Latitude = latitude?.ValeurNumerique,
                              Longitude = longitude?.ValeurNumerique,
                              Observations = eqts.Observations
                          };

            // Nothing is read until ToArray runs. The result keeps buildings first, then green
            // spaces, then roads, each group in the order of listEqtIds.
            return batiments.Union<EquipementMobile>(espaceVerts).Union(voiries).ToArray();
        }
    }
}
