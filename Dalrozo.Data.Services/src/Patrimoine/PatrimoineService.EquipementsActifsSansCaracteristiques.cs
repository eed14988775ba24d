using Dalrozo.Data;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.HOM;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Configuration;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
  public partial class PatrimoineService : Service<Data.Models.Patrimoine.Patrimoine>, IPatrimoineService
  {
    /// <summary>
    /// Returns active assets (articles excluded) that the current user may see: items kept as
    /// Autorise, plus parents kept only as Affiche so the hierarchy stays navigable.
    /// </summary>
    public IQueryable<Data.Models.Patrimoine.Patrimoine> GetEquipementsActifsSansCaracteristiques()
    {
      // Oracle versions before 12 take a separate path that loads everything into memory and
      // filters there; every other provider goes through the query branch below.
      if (Context.IsOracle() && !Context.IsOracle12())
      {
        var listing = GetEquipementsActifsSansCaracteristiquesList().ToList();
        var listingNonAutorises = listing.Where(p => !p.Autorise).ToList();
        var listingIdsNonAutorises = listingNonAutorises.Select(p => p.Id).ToList();

        var listingIdsExistantDansPere = new List<int>();
        // Deepest members are walked first, so each parent id is handled once and later, shallower
        // members skip ids already seen.
        foreach (var membre in listing.Where(p => p.Autorise && (p.AffectationCourante != null && p.AffectationCourante.Niveau > 1 && p.AffectationCourante.PatrimoinePereId.HasValue)).OrderByDescending(p => p.AffectationCourante.Niveau))
        {
          // CodeComplet holds the ancestor ids separated by dots; empty segments from leading or
          // trailing dots are skipped. A non-numeric segment makes int.Parse throw.
          foreach (var idPere in membre.AffectationCourante.CodeComplet.Split('.').Where(id => !string.IsNullOrEmpty(id)))
          {
            if (!listingIdsExistantDansPere.Contains(int.Parse(idPere)))
            {
              var idPereInt = int.Parse(idPere);
              listingIdsExistantDansPere.Add(idPereInt);
              // Si l'id du pere est dans la liste des non autorises on passe à affiche
              if (listingIdsNonAutorises.Contains(idPereInt))
              {
                var p = listingNonAutorises.FirstOrDefault(p1 => p1.Id == idPereInt);
                if (p != null)
                  p.Affiche = true;
              }
            }
          }
        }

        var listeElementsDeclaratifs = GetElementsDeclaratifsActifsSansCaracteristiquesList();
        var listidAutorise = listing.Where(p => p.Autorise == true).Select(p => p.Id).ToList();
        // Declared elements are always shown, whatever the user's assignments.
        foreach (var affectedMember in listeElementsDeclaratifs)
        {
          listingIdsExistantDansPere.Add(affectedMember.Id);
          affectedMember.Affiche = true;
        }

        // Union drops duplicates, so an item in both lists appears once.
        return (listing.Where(pa => pa.Autorise || pa.Affiche)
          .AsQueryable()
          .Union(listeElementsDeclaratifs.Where(pa => pa.Affiche)
          .AsQueryable())
          .AsNoTracking());
      }
      else
      {
        try
        {
          // Paired with Initialize(true) in the finally block, so the context is restored even
          // when a filter or query throws.
          Context.Initialize();
          var Patrimoines = this.Set<Data.Models.Patrimoine.Patrimoine>().AsNoTracking().Where(p => !(p is Data.Models.HOM.PatrimoineArticle))
            .Where(this.PatrimoineActifFilter<Data.Models.Patrimoine.Patrimoine>())
            .Where(this.CurrentAffectationFilter<Data.Models.Patrimoine.Patrimoine>())
            .Include(e => e.Affectations)
            .Include(e => e.BonsRoleTiers)
            .Include(e => e.NaturePatrimoine)
            // Read into memory: the flags set below (Autorise, Affiche) and the community and
            // service of assignment (computed from BonsRoleTiers) have no column.
            .ToList()
            .AsQueryable();

          // Filtering happens when any of the three assignment lists is non-empty; each check
          // below applies only its own non-empty list.
          var lstUTPatrimoines = UtilisateurAffectationTiersService.GetUtilisateurAffectationsTiers(RoleId.NoticeSuperviseur).ToList();

          var lstUTTypesPatrimoines = UtilisateurAffectationTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine().ToList();

          var lstUTNaturePatrimoines = UtilisateurAffectationNaturePatrimoineService.GetUtilisateurAffectationsNaturePatrimoine().ToList();

          // Filtrage des patrimoine selon les affectations de l'utilisateur
          // Si l'utilisateur gère les type de patrimoine patrimoine,bâtiments,espaces verts,voiries et equipements
          if (lstUTPatrimoines != null && lstUTPatrimoines.Count() > 0 ||
              lstUTTypesPatrimoines != null && lstUTTypesPatrimoines.Count() > 0 ||
              lstUTNaturePatrimoines != null && lstUTNaturePatrimoines.Count() > 0)
          {
            // Positionne le chemin de patrimoine en fonction de l'utilisateur
            // Controle du type de patrimoine
            foreach (var pa in Patrimoines.Where(p => p is Data.Models.Patrimoine.Batiment || p is Models.Patrimoine.EspaceVert || p is Models.Patrimoine.Voirie || p is Data.Models.Patrimoine.Site || p is Vehicule))
            {
              // The checks run in order and each one first tests Autorise, so once an item is
              // rejected the later checks skip it.
              if (pa.Autorise && lstUTPatrimoines != null && lstUTPatrimoines.Count() > 0)
              {
                // An asset with no assigned community is always rejected here, even when the
                // user's types or natures would allow it.
                if ((pa.CollectiviteDAffectation != null && !lstUTPatrimoines.Any(c => c.TiersId == pa.CollectiviteDAffectation.TiersId)) || (pa.CollectiviteDAffectation == null))
                {
                  pa.Autorise = pa.Affiche = false;
                }
              }
              if (pa.Autorise && lstUTTypesPatrimoines != null && lstUTTypesPatrimoines.Count() > 0)
              {
                // A type the user has no entry for at all is rejected, not ignored.
                if (lstUTTypesPatrimoines.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine).Any())
                {
                  // Les type auquels l'utilisateur à droit
                  if (!(lstUTTypesPatrimoines.Where(tp => (tp.TypePatrimoine == pa.TypePatrimoine) && ((tp.SansCollectivite && pa.CollectiviteDAffectation == null) || (!tp.SansCollectivite && ((tp.CollectiviteId == null) || ((tp.CollectiviteId != null) && (pa.CollectiviteDAffectation != null) && pa.CollectiviteDAffectation.TiersId == tp.CollectiviteId))))).Any()))
                  {
                    pa.Autorise = pa.Affiche = false;
                  }
                }
                else
                {
                  pa.Autorise = pa.Affiche = false;
                }
              }

              // Vehicles carry no nature, so they skip this check; any other asset without a
              // nature is rejected.
              if (pa.Autorise && !(pa is Vehicule) && lstUTNaturePatrimoines != null && lstUTNaturePatrimoines.Count() > 0)
              {
                if (pa.NaturePatrimoineId == null)
                {
                  pa.Autorise = pa.Affiche = false;
                }
                else if (lstUTNaturePatrimoines.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId).Any())
                {
                  // Les type auquels l'utilisateur à droit
                  if (!(lstUTNaturePatrimoines.Where(tp => (tp.NaturePatrimoineId == pa.NaturePatrimoineId) && ((tp.SansCollectivite && pa.CollectiviteDAffectation == null) || (!tp.SansCollectivite && ((tp.CollectiviteId == null) || ((tp.CollectiviteId != null) && (pa.CollectiviteDAffectation != null) && pa.CollectiviteDAffectation.TiersId == tp.CollectiviteId))))).Any()))
                  {
                    pa.Autorise = pa.Affiche = false;
                  }
                }
                else
                {
                  pa.Autorise = pa.Affiche = false;
                }
              }

            }

            // Pour les éléments non autorisé en argument de période mettre affiche à true si un membre de sa période est autorisé
            var nonAutorises = Patrimoines.Where(p => p.Autorise == false).ToList();
            var idsNonAutorises = nonAutorises.Select(p => p.Id).ToList();
            var listExistanceDansPereID = new List<int>();
            // Same parent-marking pass as the Oracle branch: an ancestor of an authorised member
            // is shown without being authorised.
            foreach (var membre in Patrimoines.Where(p => p.Autorise && (p.AffectationCourante != null && p.AffectationCourante.Niveau > 1 && p.AffectationCourante.PatrimoinePereId != null)).OrderByDescending(p => p.AffectationCourante.Niveau))
            {
              foreach (var idPere in membre.AffectationCourante.CodeComplet.Split('.').Where(id => !string.IsNullOrEmpty(id)))
              {
                if (!listExistanceDansPereID.Contains(int.Parse(idPere)))//si l'id du pere pas dans la liste de ce qui existe dans le père
                {
                  var idPereInt = int.Parse(idPere);
                  listExistanceDansPereID.Add(idPereInt);
                  // Si l'id du pere est dans la liste des non autorises on passe à affiche
                  if (idsNonAutorises.Contains(idPereInt))
                  {
                    // Changes are made to materialized entities under AsNoTracking; the final
                    // Where depends on these in-memory Autorise/Affiche values being kept.
                    var p = nonAutorises.FirstOrDefault(p1 => p1.Id == idPereInt);
                    if (p != null)
                      p.Affiche = true;
                  }
                }
              }
            }
          }

          // PostgreSQL results are materialized before the context is reset in the finally block,
          // while other providers return the query unexecuted.
          if (!Context.IsPostgre())
            return (Patrimoines.Where(p => p.Autorise || p.Affiche));
          else
            return (Patrimoines.Where(p => p.Autorise || p.Affiche).ToList()).AsQueryable();
        }
        finally
        {
          Context.Initialize(true);
        }
      }
    }

    /// <summary>
    /// Active equipment and sites, as GetEquipementsActifsList reads them but without their
    /// characteristics: flat left joins give each asset with its current assignment, nature,
    /// address and current community, and CreatePatrimoineSansCaracteristique assembles it and
    /// applies the connected user's rights.
    /// </summary>
    private IEnumerable<Data.Models.Patrimoine.Patrimoine> GetEquipementsActifsSansCaracteristiquesList()
    {
      Context.Initialize();
      string text = ((!string.IsNullOrEmpty(Context.SchemaName)) ? (Context.SchemaName + ".") : string.Empty);
      // Same exclusion as GetEquipementsActifsList: codes of type 1, 2 or 4 with no
      // PatrimoineEquipement row.
      List<int> excludedList = Context.Database.SqlQuery<int>("SELECT code_pa FROM " + text + "Patrimoine WHERE code_type_patrimoine IN(1,2,4) AND code_pa NOT IN (SELECT code_pa FROM " + text + "PatrimoineEquipement)").ToList();
      DateTime maintenant = DateTime.Now;
      // One row per asset and per current assignment, address and community link; an asset
      // without them still gives one row, with nulls.
      var lignes = (from pa in this.Set<Data.Models.Patrimoine.Patrimoine>().AsNoTracking()
                    where (pa is PatrimoineEquipement || pa is Site) && !pa.Archivage && !excludedList.Contains(pa.Id)
                    from paf in this.Set<PatrimoineAffectation>().AsNoTracking().Where(x => x.PatrimoineId == pa.Id && (x.DateFin == null || x.DateFin > maintenant)).DefaultIfEmpty()
                    from nat in this.Set<NaturePatrimoine>().AsNoTracking().Where(x => x.Id == pa.NaturePatrimoineId).DefaultIfEmpty()
                    from pad in this.Set<PatrimoineAdresse>().AsNoTracking().Where(x => x.PatrimoineId == pa.Id).DefaultIfEmpty()
                    from adr in this.Set<Models.References.Adresse>().AsNoTracking().Where(x => x.Id == pad.AdresseId).DefaultIfEmpty()
                    from brt in this.Set<BonsRoleTiers>().AsNoTracking().Where(x => x.PatrimoineId == pa.Id && x.TiersId != null && x.RoleId == RoleId.Collectivite && (x.DateDeFin == null || x.DateDeFin > maintenant)).DefaultIfEmpty()
                    select new { pa, paf, nat, pad, adr, brt }).ToList();
      int iduser = UtilisateursService.GetConnectedUserId();
      List<UtilisateurAffectationTiers> collectivitesAutorisees = UtilisateurAffectationTiersService.GetUtilisateurAffectationsTiers(RoleId.Collectivite, iduser).ToList();
      List<UtilisateurAffectationTypePatrimoine> typesAutorises = UtilisateurAffectationTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine(iduser).ToList();
      List<UtilisateurAffectationNaturePatrimoine> naturesAutorisees = UtilisateurAffectationNaturePatrimoineService.GetUtilisateurAffectationsNaturePatrimoine(iduser).ToList();
      Context.Initialize();
      // The first row of each asset gives its assignment, nature, address and community.
      List<Data.Models.Patrimoine.Patrimoine> result = lignes.GroupBy(l => l.pa.Id)
        .Select(g => g.First())
        .Select(l => CreatePatrimoineSansCaracteristique(l.pa, l.paf, l.nat, l.pad != null ? new { pad = l.pad, adr = l.adr } : null, l.brt, collectivitesAutorisees, typesAutorises, naturesAutorisees))
        .ToList();
      Context.Initialize(shared: true);
      return result;
    }

    /// <summary>
    /// Active declared elements, as GetElementsDeclaratifsActifsList reads them but without their
    /// characteristics, each with its current assignment and nature. User rights do not restrict
    /// them: GetEquipementsActifsSansCaracteristiques shows every one of them.
    /// </summary>
    private IEnumerable<Data.Models.Patrimoine.Patrimoine> GetElementsDeclaratifsActifsSansCaracteristiquesList()
    {
      Context.Initialize();
      DateTime maintenant = DateTime.Now;
      var lignes = (from pa in this.Set<ElementDeclaratifPatrimoine>().AsNoTracking()
                    where !pa.Archivage
                    from paf in this.Set<PatrimoineAffectation>().AsNoTracking().Where(x => x.PatrimoineId == pa.Id && (x.DateFin == null || x.DateFin > maintenant)).DefaultIfEmpty()
                    from nat in this.Set<NaturePatrimoine>().AsNoTracking().Where(x => x.Id == pa.NaturePatrimoineId).DefaultIfEmpty()
                    select new { pa, paf, nat }).ToList();
      List<Data.Models.Patrimoine.Patrimoine> result = lignes.GroupBy(l => l.pa.Id)
        .Select(g => g.First())
        .Select(l => CreatePatrimoineSansCaracteristique(l.pa, l.paf, l.nat, null, null))
        .ToList();
      Context.Initialize(shared: true);
      return result;
    }
  }
}
