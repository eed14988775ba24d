/*
 * Manages delivery slips: it queries them by origin store or by unfinished state, and applies
 * delivered and returned quantities to their lines. UpdateLignes and UpdateRetours each add the
 * incoming quantities to the matching stored rows. They then pass the distinct slip ids to
 * UpdateEtatLivraison, which sets each slip to Termine or Partielle from the quantities still
 * left. PostgreSQL queries are loaded into memory as elsewhere.
 */
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Magasins;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Magasins
{
    public class BordereauLivraisonService : Service<BordereauLivraison>, IBordereauLivraisonService
    {
        public BordereauLivraisonService(IDbContext dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// An empty magasinIds returns every slip; a non-empty one keeps only the slips whose
        /// MagasinOrigineId is in the list.
        /// </summary>
        public IQueryable<BordereauLivraison> GetBordereauLivraison(IEnumerable<int> magasinIds, DateTime? upsizeTs = null)
        {
            var oq = upsizeTs.HasValue
                ? Queries(upsizeTs.Value)
                : Set();

            if (Context.IsPostgre())
            {
                if (magasinIds.Any())
                {
                    return oq.Where(bl => magasinIds.Contains((int)bl.MagasinOrigineId)).ToList().AsQueryable();
                }

                return oq.ToList().AsQueryable();
            }

            if (magasinIds.Any())
            {
                return oq.Where(bl => magasinIds.Contains((int)bl.MagasinOrigineId));
            }

            return oq;
        }

        /// <summary>
        /// A slip counts as unfinished when its work state is the zero value or EnCours, or when it
        /// is PasCommence with a delivery state other than Termine.
        /// </summary>
        public IQueryable<BordereauLivraison> GetBordereauxNonTermines()
        {
            if (Context.IsPostgre())
            {
                return Set().Where(bl => bl.EtatTravaux == 0 || bl.EtatTravaux == EtatTravaux.EnCours || (bl.EtatTravaux == EtatTravaux.PasCommence && bl.EtatLivraison != (EtatLivraison?)EtatLivraison.Termine)).ToList().AsQueryable();
            }

            return Set()
                .Where(bl => bl.EtatTravaux == 0 || bl.EtatTravaux == EtatTravaux.EnCours || (bl.EtatTravaux == EtatTravaux.PasCommence && bl.EtatLivraison != (EtatLivraison?)EtatLivraison.Termine));
        }

        public void UpdateLignes(IEnumerable<BordereauLivraisonLigne> bordereauLivraisonLignes)
        {
            // Each line type maps to a lookup on its own entity set; a type with no entry makes
            // the indexer throw KeyNotFoundException.
            Dictionary<TypeLigneBordereau, Func<int, BordereauLivraisonLigne>> funcMap = new Dictionary<TypeLigneBordereau, Func<int, BordereauLivraisonLigne>>();
            funcMap.Add(TypeLigneBordereau.Commande, id => Set<BordereauLivLigneDeCommande>().Find(id));
            funcMap.Add(TypeLigneBordereau.Sortie, id => Set<BordereauLivLigneSortie>().Find(id));
            funcMap.Add(TypeLigneBordereau.Transfert, id => Set<BordereauLivLigneTransfert>().Find(id));

            foreach (var blc in bordereauLivraisonLignes)
            {
                var blcr = funcMap[blc.TypeLigneBordereau](blc.Id);

                if (blcr != null)
                {
                    if (blc.SignatureId.HasValue)
                    {
                        blcr.SignatureId = blc.SignatureId;
                    }
                    // Incoming quantities are increments, not totals: a stored 4 plus an incoming
                    // 3 gives 7. A signature is copied only when one is supplied, and ids with no
                    // stored row are skipped.
                    blcr.QuantiteLivree += blc.QuantiteLivree;
                }
            }


            // This runs after the loop, so each slip's state is recomputed only after all its
            // lines have changed. Distinct makes it happen once per slip.
            UpdateEtatLivraison(bordereauLivraisonLignes.Select(bll => bll.BordereauLivraisonId).Distinct());

        }

        private void UpdateEtatLivraison(IEnumerable<int> bordereauLivraisonIds)
        {
            foreach (var id in bordereauLivraisonIds)
            {
                var bordereau = GetById(id);
                if (bordereau != null)
                {
                    // Termine only if no line has quantity left to deliver and no return has
                    // accepted quantity left to return. For example, a line with QuantiteALivrer
                    // 10 and QuantiteLivree 7 leaves 3, so the slip is Partielle. A slip with no
                    // lines and no returns becomes Termine.
                    bordereau.EtatLivraison = !bordereau.Lignes.Any(l => (l.QuantiteALivrer - l.QuantiteLivree) > 0)
                        && !bordereau.Retours.Any(l => (l.DemandeFournitureLigne.QteAccepte - l.QuantiteRetournee) > 0)
                        ? (EtatLivraison?)EtatLivraison.Termine : (EtatLivraison?)EtatLivraison.Partielle;
                }
            }
        }

        public void UpdateRetours(IEnumerable<BordereauLivLigneRetour> bordereauLivLigneRetours)
        {
            var r = Set<BordereauLivLigneRetour>();

            foreach (var re in bordereauLivLigneRetours)
            {
                var retour = r.Find(re.Id);
                if (retour != null)
                {
                    // The same increment rule as UpdateLignes, applied to returned quantities.
                    retour.QuantiteRetournee += re.QuantiteRetournee;
                }
            }

            UpdateEtatLivraison(bordereauLivLigneRetours.Select(bll => bll.BordereauLivraisonId).Distinct());
        }
    }
}
