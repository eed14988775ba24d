/*
 * Loads buildings from QUARITO and from the DALROZO database into the service's shared
 * collections, then matches each QUARITO building to DALROZO. LoadBatimentsData must run before
 * UpdateOrCreateBatimentsDalrozo, because that method reads BatimentsQUARITO and BatimentsDALROZO
 * in memory, along with CollectivitesDALROZO. Each source building is tied to a collectivity by
 * commune name and to a DALROZO building by its identifier, and is then updated or created.
 * DesArchiverVoies clears the archive state of a patrimoine and walks down the roads assigned to
 * it.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Interfaces.QUARITO;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;
using System.Collections.Generic;
using System.Linq;
using log4net;
using log4net.Config;
using log4net.Appender;
using System.Data.Entity;

namespace Dalrozo.Data.Services.Interfaces.QUARITO
{
    public partial class QUARITOService : Service, ITPMService
    {
        // 1 - DESARCHIVER ELEMENTS
        private void DesArchiverVoies(Models.Patrimoine.Patrimoine patrimoineDALROZO, ICollection<Models.Patrimoine.Voirie> voiesDALROZO)
        {
            // Only an archived patrimoine changes here, and its exit date is cleared together with
            // the flag.
            if (patrimoineDALROZO.Archivage)
            {
                patrimoineDALROZO.DateSortie = null;
                patrimoineDALROZO.Archivage = false;
            }

            // A child is a road whose current assignment names this patrimoine as its parent, and
            // the call repeats on each child, so the walk goes down the assignment tree. Archived
            // roads are not visited, and neither are the roads below them.
            foreach(var v in voiesDALROZO.Where(t => !t.Archivage))
            {
                if(v.AffectationCourante != null && v.AffectationCourante.PatrimoinePereId == patrimoineDALROZO.Id)
                {
                    DesArchiverVoies(v, voiesDALROZO);
                }
            }
        }


        #region Batiments

        public void LoadBatimentsData()
        {
            Log.Info($"Chargement du référentiel BATIMENTS QUARITO.");
            // Each assignment replaces the list loaded before it.
            BatimentsQUARITO = GetBatiments();
            Log.Info($"{BatimentsQUARITO.Count.ToString()} bâtiments QUARITO chargés.");

            Log.Info($"Chargement du référentiel BATIMENTS DALROZO.");
            BatimentsDALROZO = GetBatimentsDalrozo();
            PatrimoinesDALROZO = GePatrimoinesDalrozo();

            Log.Info($"{BatimentsDALROZO.Count.ToString()} bâtiments DALROZO chargés.");
        }


        public ICollection<BatimentQUARITO> GetBatiments()
        {
            return SetQUARITO<BatimentQUARITO>().ToList();
        }

        public ICollection<Models.Patrimoine.Batiment> GetBatimentsDalrozo()
        {
            // The related data is loaded eagerly so that the later matching and updating can read
            // addresses, tiers, classifications and assignments from memory.
            return Set<Models.Patrimoine.Batiment>()
                .Include(b => b.Adresses.Select(adr => adr.Adresse))
                .Include(b => b.BonsRoleTiers.Select(t => t.Tiers))
                .Include(b => b.Classifications.Select(cl => cl.Classification))
                .Include(b => b.Interventions)
                .Include(b => b.NaturePatrimoine)
                .Include(b => b.Affectations.Select(a => a.Patrimoine))
                .Include(b => b.Affectations.Select(a => a.PatrimoinePere))
                .ToList();
        }

        public ICollection<Models.Patrimoine.Patrimoine> GePatrimoinesDalrozo()
        {
            return Set<Models.Patrimoine.Patrimoine>()
                .Include(b => b.Affectations.Select(a => a.Patrimoine))
                .Include(b => b.Affectations.Select(a => a.PatrimoinePere))
                .ToList();
        }


        private void UpdateOrCreateBatimentsDalrozo()
        {
            Log.Info($"-----------------------------------------------");
            Log.Info($"Traitement des bâtiments.");
            foreach (var batiment in BatimentsQUARITO)
            {
                // Matches on exact string equality of the name, and the first match wins.
                var col = CollectivitesDALROZO.FirstOrDefault(c => c.Nom == batiment.LibelleCommune);

                if (col != null)
                {
                    // A DALROZO building stores the QUARITO Id in NumeroPatrimoine1. Buildings
                    // with no number never match, so a source building with no counterpart leads
                    // to a creation.
                    var batimentDalrozo = BatimentsDALROZO.FirstOrDefault(ba => ba.NumeroPatrimoine1 != null && ba.NumeroPatrimoine1 == batiment.Id);
                    if (batimentDalrozo != null) UpdateBatimentDalrozo(batimentDalrozo, batiment, col);
                    else CreateBatimentDalrozo(batiment, col);
                }
                else
                {
                    // The building is skipped and the loop goes on to the next one.
                    Log.Error($"CD_BAT : {batiment.Id} - La collectivité '{batiment.LibelleCommune}' n'existe pas.");
                }
            }
        }

        #endregion
    }
}
