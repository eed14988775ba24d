/*
 * Reads PatrimoineEquipement rows without change tracking, as single items or as sets limited to
 * active equipment. Active means not archived, having a CodeTypeEquipement and at least one
 * affectation. The lookup by NumeroPatrimoine1 is different: it requires no archive flag and no
 * DateSortie. Most methods wrap their query in Context.Initialize(false) and Context.Initialize().
 * The full variants load Affectations, BonsRoleTiers, Adresses and Classifications and run inside
 * that wrap, while the two simple list variants return deferred queries. The classification
 * lookups narrow the active set by one to four classification ids, and every given id must match.
 */
using System;
using System.Data.Entity;
using System.Linq;
using Dalrozo.Data.Mappings;
using Dalrozo.Data.Mappings.Common;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Utils;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Dalrozo.Data.Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        /// <summary>
        /// Recupéres un équipement du patrimoine par son numeroPatrimoine1 uniqueemnt s'il est actif
        /// </summary>
        /// <param name="numeroPatrimoine1"></param>
        /// <returns></returns>
        public PatrimoineEquipement GetEquipementActifsByNumeroPatrimoine1(string numeroPatrimoine1)
        {
            Context.Initialize();
            // Upper-casing both sides makes the match case-insensitive. With no ordering, any one
            // matching row may come back, and the result is null when none matches.
            return Set<PatrimoineEquipement>().AsNoTracking().FirstOrDefault(x => !x.Archivage && x.DateSortie == null && x.NumeroPatrimoine1 != null && x.NumeroPatrimoine1.ToUpper() == numeroPatrimoine1.ToUpper());
        }

        /// <summary>
        /// Recupére les equipements ,enfants d'un équipements
        /// </summary>
        /// <param name="equipementPereId"></param>
        /// <returns></returns>
        private IQueryable<PatrimoineEquipement> GetEquipementsEnfants(int equipementPereId)
        {
            Context.Initialize();
            // CodeComplet is matched on a dot-delimited segment, so id 42 matches ".3.42.57." but
            // not ".3.142.". The Id test removes the parent itself, which would otherwise match
            // its own segment.
            return Set<PatrimoineEquipement>().AsNoTracking().Where(x => x.Id != equipementPereId && x.CodeComplet != null && x.CodeComplet.Contains($".{equipementPereId}."));
        }

        /// <summary>
        /// Retourne les PatrimoineEquipement  autant actifs
        /// </summary>
        /// <returns></returns>
        public IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsActifs()
        {
            Context.Initialize(false);
            // ToList runs the query while Initialize(false) is still in effect. The rows are
            // loaded with their four included collections, and the list is wrapped as an in-memory
            // IQueryable, so later LINQ from callers runs in memory.
            IQueryable<PatrimoineEquipement> result = Set<PatrimoineEquipement>().AsNoTracking().Where(p => !p.Archivage && p.CodeTypeEquipement != null && p.Affectations.Any()).Include(e => e.Affectations).Include(e => e.BonsRoleTiers).Include(e => e.Adresses).Include(e => e.Classifications).ToList().AsQueryable();
            Context.Initialize();
            return result;
        }

        /// <summary>
        /// Retourne les PatrimoineEquipement  autant actifs non relatong les affectations,les roletier les adresses et les contraintes
        /// </summary>
        /// <returns></returns>
        public IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsSimpleActifs()
        {
            Context.Initialize(false);
            // The query is returned unexecuted with no includes. It runs only when the caller
            // enumerates it, after Context.Initialize() has been called again.
            IQueryable<PatrimoineEquipement> result = Set<PatrimoineEquipement>().AsNoTracking().Where(p => !p.Archivage && p.CodeTypeEquipement != null && p.Affectations.Any());
            Context.Initialize();
            return result;
        }

        /// <summary>
        /// Retourne les Patrimoines Equipements actifs suivant un Idea
        /// </summary>
        /// <returns></returns>
        public PatrimoineEquipement GetPatrimoineEquipementById(int id)
        {
            Context.Initialize(false);
            // The active filter is applied before the id match, so an existing but archived or
            // unaffected equipment also yields null.
            PatrimoineEquipement result = Set<PatrimoineEquipement>().AsNoTracking().Where(p => !p.Archivage && p.CodeTypeEquipement != null && p.Affectations.Any()).Include(e => e.Affectations).Include(e => e.BonsRoleTiers).Include(e => e.Adresses).Include(e => e.Classifications).FirstOrDefault(e => e.Id == id);
            Context.Initialize();
            return result;
        }

        /// <summary>
        /// Retourne les Patrimoines Equipements actifs suivant un Idea sans réléture map objects
        /// </summary>
        /// <returns></returns>
        public PatrimoineEquipement GetPatrimoineEquipementSimpleById(int id)
        {
            Context.Initialize(false);
            // Same lookup as GetPatrimoineEquipementById but with no navigation collections
            // loaded.
            PatrimoineEquipement result = Set<PatrimoineEquipement>().AsNoTracking().Where(p => !p.Archivage && p.CodeTypeEquipement != null && p.Affectations.Any()).FirstOrDefault(e => e.Id == id);
            Context.Initialize();
            return result;
        }

        /// <summary>
        /// Retourne les Patrimoines Equipements actifs suivant une ou plusierus classification
        /// </summary>
        /// <returns></returns>
        public IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsActifsByClassificationId(int classificationId1, int? classificationId2, int? classificationId3, int? classificationId4)
        {
            Context.Initialize(false);
            IQueryable<PatrimoineEquipement> result = Set<PatrimoineEquipement>().AsNoTracking().Where(p => !p.Archivage && p.CodeTypeEquipement != null && p.Affectations.Any()).Include(e => e.Affectations).Include(e => e.BonsRoleTiers).Include(e => e.Adresses).Include(e => e.Classifications);
            // Each FirstOrDefault(...) != null is an existence test. Every filter added below
            // narrows the set further, so the ids combine with AND: ids 5 and 8 keep only
            // equipment linked to both.
            result = result.Where(e => e.Classifications.FirstOrDefault(pc => pc.ClassificationId == classificationId1) != null);
            // Only non-null optional ids add a filter, so passing null for the other three filters
            // on classificationId1 alone.
            if (classificationId2.HasValue)
                result = result.Where(e => e.Classifications.FirstOrDefault(pc => pc.ClassificationId == classificationId2) != null);
            if (classificationId3.HasValue)
                result = result.Where(e => e.Classifications.FirstOrDefault(pc => pc.ClassificationId == classificationId3) != null);
            if (classificationId4.HasValue)
                result = result.Where(e => e.Classifications.FirstOrDefault(pc => pc.ClassificationId == classificationId4) != null);
            // Materializing here means the includes and filters run before Context.Initialize() is
            // called again.
            result = result.ToList().AsQueryable();
            Context.Initialize();
            return result;
        }

        /// <summary>
        /// Retourne les PatrimoineEquipement sans réléture map objects actifs par classification
        /// </summary>
        /// <returns></returns>
        public IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsSimpleActifsByClassificationId(int classificationId1, int? classificationId2, int? classificationId3, int? classificationId4)
        {
            Context.Initialize(false);
            // Unlike the full variant, this query is neither given includes nor materialized. It
            // is executed by the caller after Context.Initialize().
            IQueryable<PatrimoineEquipement> result = Set<PatrimoineEquipement>().AsNoTracking().Where(p => !p.Archivage && p.CodeTypeEquipement != null && p.Affectations.Any());
            result = result.Where(e => e.Classifications.FirstOrDefault(pc => pc.ClassificationId == classificationId1) != null);
            if (classificationId2.HasValue)
                result = result.Where(e => e.Classifications.FirstOrDefault(pc => pc.ClassificationId == classificationId2) != null);
            if (classificationId3.HasValue)
                result = result.Where(e => e.Classifications.FirstOrDefault(pc => pc.ClassificationId == classificationId3) != null);
            if (classificationId4.HasValue)
                result = result.Where(e => e.Classifications.FirstOrDefault(pc => pc.ClassificationId == classificationId4) != null);
            Context.Initialize();
            return result;
        }


    }
}
