#region

using Dalrozo.Data.DTOs.Magasins;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Magasins;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

#endregion

namespace Dalrozo.Data.Services.Magasins
{
    public class DemandeFournitureLigneService : Service<DemandeFournitureLigne>, IDemandeFournitureLigneService
    {
        public DemandeFournitureLigneService(IDbContext dbContext, IDemandeFournituresService demandeFournitureService) : base(dbContext)
        {
            m_demandeFournituresService = demandeFournitureService;
        }

        private IDemandeFournituresService m_demandeFournituresService { get; set; }

        public IQueryable<DemandeFournitureLigne> GetDFOLigne(IEnumerable<int> magasinIds, DateTime? upsizeTs = null)
        {
            // Without a timestamp the whole set is read; with one, Queries(upsizeTs) narrows it.
            // Both are untracked, so callers cannot save changes through these rows.
            var query = upsizeTs == null ? Set().AsNoTracking() : Queries(upsizeTs).AsNoTracking();
            // An empty id list means no filter: every line is returned, not none.
            if (magasinIds.Any())
            {
                // bug postgres
                if (Context.IsPostgre()) return query.Where(dfo => magasinIds.Contains(dfo.MagasinReservationId.Value)).ToList().AsQueryable();
                // MagasinReservationId is nullable and read with .Value, so only lines with a
                // reserving store can match the filter.
                return query.Where(dfo => magasinIds.Contains(dfo.MagasinReservationId.Value));
            }
            else
            {
                // bug postgres
                if (Context.IsPostgre()) return query.ToList().AsQueryable();
                return query;
            }
        }

        public IQueryable<DemandeFournitureLigne> GetDemandeFournitureLignesForSyncheo(IEnumerable<int> DFOIds)
        {
            // The context is initialized with false before the query is built; the PostgreSQL
            // branch below runs its query at once, on that context.
            Context.Initialize(false);
            // bug postgres
            if (Context.IsPostgre()) return Set<DemandeFournitureLigne>().AsNoTracking().Where(dfol => DFOIds.Contains(dfol.DemandeFournitureId)).ToList().AsQueryable();
            return Set<DemandeFournitureLigne>().AsNoTracking().Where(dfol => DFOIds.Contains(dfol.DemandeFournitureId));
        }

        /// <summary>
        /// Preparation lines of the stock (articles that are not clothing, tools or equipment).
        /// </summary>
        public IQueryable<DemandeFournitureLigneCB> GetDemandeFournitureLigneStockCB(IEnumerable<int> magasinIds, int? magasinierId = null)
        {
            return GetDemandeFournitureLigneCB(magasinIds, magasinierId,
                dfol => dfol.Article.ArticleModele.NatureArticle != NatureArticle.Habillement
                        && dfol.Article.ArticleModele.NatureArticle != NatureArticle.Outillage
                        && dfol.Article.ArticleModele.NatureArticle != NatureArticle.Materiel);
        }

        /// <summary>
        /// Preparation lines of clothing, tools and equipment (HOM) articles, for requests made
        /// from 2021 on.
        /// </summary>
        public IQueryable<DemandeFournitureLigneCB> GetDemandeFournitureLigneHOMCB(IEnumerable<int> magasinIds, int? magasinierId = null)
        {
            var dateDebut = new DateTime(2021, 1, 1);

            return GetDemandeFournitureLigneCB(magasinIds, magasinierId,
                dfol => dfol.DemandeFourniture.DateDemande >= dateDebut
                        && (dfol.Article.ArticleModele.NatureArticle == NatureArticle.Habillement
                            || dfol.Article.ArticleModele.NatureArticle == NatureArticle.Outillage
                            || dfol.Article.ArticleModele.NatureArticle == NatureArticle.Materiel));
        }

        /// <summary>
        /// Lines still to prepare in the given stores (reserving store), one row per line: the
        /// request is accepted (or accepted with a stock shortage) and not fully delivered, the line
        /// has an article, and Qte is what is left to serve, accepted less net issued and
        /// delivered (lines with nothing left are dropped). With a storekeeper id, only requests
        /// assigned to that storekeeper or to none are kept. A line already placed on a delivery
        /// slip carries its latest slip line and parcel number. The rows are built in memory.
        /// </summary>
        private IQueryable<DemandeFournitureLigneCB> GetDemandeFournitureLigneCB(IEnumerable<int> magasinIds, int? magasinierId, Expression<Func<DemandeFournitureLigne, bool>> filtreArticle)
        {
            var ids = magasinIds.ToList();

            var lignes = Set<DemandeFournitureLigne>().AsNoTracking()
                .Where(dfol => dfol.ArticleId != null
                               && dfol.MagasinReservationId != null
                               && ids.Contains(dfol.MagasinReservationId.Value)
                               && (dfol.DemandeFourniture.EtatDemande == EtatDemande.Acceptee || dfol.DemandeFourniture.EtatDemande == EtatDemande.EnRupture)
                               && dfol.DemandeFourniture.EtatLivraison != EtatLivraison.LivreTotalement
                               && (magasinierId == null || dfol.DemandeFourniture.MagasinierId == null || dfol.DemandeFourniture.MagasinierId == magasinierId))
                .Where(filtreArticle)
                .Select(dfol => new DemandeFournitureLigneCB
                {
                    Id = dfol.Id,
                    DemandeFournitureId = dfol.DemandeFournitureId,
                    NumeroDFO = dfol.DemandeFourniture.Numero,
                    NumeroArticle = dfol.Article.Numero,
                    ArticleId = dfol.ArticleId.Value,
                    Qte = dfol.QteAccepte
                          - (dfol.BonDeSortieArticles.Sum(bsa => (decimal?)(bsa.QteSortie - bsa.QteReintegree)) ?? 0)
                          - (dfol.LivraisonLignes.Sum(ll => (decimal?)ll.QteLivree) ?? 0),
                    MagasinId = dfol.MagasinReservationId.Value,
                    MagasinNumero = dfol.MagasinReservation.Number,
                    ArticleMagasinId = dfol.ArticleMagasinId,
                    MagasinierId = dfol.DemandeFourniture.MagasinierId
                })
                .ToList()
                .Where(cb => cb.Qte > 0)
                .ToList();

            if (lignes.Count == 0)
                return lignes.AsQueryable();

            // Slip lines are read for the kept lines only; the latest one of a line wins.
            var ligneIds = lignes.Select(cb => cb.Id).ToList();
            var bordereauLignes = Set<BordereauLivLigneDeDemande>().AsNoTracking()
                .Where(blld => ligneIds.Contains(blld.DemandeFournitureLigneId))
                .Select(blld => new { blld.Id, blld.DemandeFournitureLigneId, blld.NumeroColis })
                .ToList()
                .GroupBy(blld => blld.DemandeFournitureLigneId)
                .ToDictionary(g => g.Key, g => g.OrderByDescending(blld => blld.Id).First());

            foreach (var cb in lignes)
            {
                if (bordereauLignes.TryGetValue(cb.Id, out var blld))
                {
                    cb.BordereauLivLigneDeDemandeId = blld.Id;
                    cb.NumeroColis = blld.NumeroColis;
                }
            }

            return lignes.AsQueryable();
        }

        /// <summary>
        /// Avant l'ajout (ou edition d'une ligne DFO).
        /// </summary>
        /// <param name="demandeFournitureLigne">Le modèle <see cref="DemandeFournitureLigne"/>.</param>
        public override void OnAdded(DemandeFournitureLigne demandeFournitureLigne)
        {
            base.OnAdded(demandeFournitureLigne); //extensions de l'ajout

            // QteAccepte : QteDemandee dans le cas de l'entrepôt et res
            DemandeFourniture dfo = demandeFournitureLigne.DemandeFourniture;
            // The line may arrive without its request loaded, so the request is read by
            // DemandeFournitureId; if none is found, the state rules and the manual ventilation
            // step are skipped.
            if (dfo == null)
                dfo = Set<DemandeFourniture>().FirstOrDefault(x => x.Id == demandeFournitureLigne.DemandeFournitureId);

            if (dfo != null)
            {
                // Only EnRupture, Refusee and EnCoursDeConstitution set QteAccepte; for any other
                // state the incoming value is kept.
                if (dfo.EtatDemande == EtatDemande.EnRupture)
                    // peut manquer de stock
                    demandeFournitureLigne.QteAccepte = demandeFournitureLigne.QteDemandee;
                else if (dfo.EtatDemande == EtatDemande.Refusee || dfo.EtatDemande == EtatDemande.EnCoursDeConstitution)
                    // initialisé à 0, ne peut pas être null
                    demandeFournitureLigne.QteAccepte = decimal.Zero;
            }

            // Price, VAT and discount are reset before the article checks, so a line with no
            // article, or an unknown one, keeps them at zero.
            demandeFournitureLigne.PrixDeVenteUnitaireHT = decimal.Zero;
            demandeFournitureLigne.TypeLigneDemande      = TypeLigneDemande.Fourniture;
            demandeFournitureLigne.TauxDeTva             = decimal.Zero;
            demandeFournitureLigne.Remise                = decimal.Zero;

            // La désignation et le prix unitaire : lecture sql.
            if (demandeFournitureLigne.ArticleId == null) return;
            var art = Set<Article>().AsNoTracking().FirstOrDefault(x => x.Id == demandeFournitureLigne.ArticleId);
            if (art == null)
            {
                // An article id with no matching article is cleared along with the navigation, so
                // the line is not saved pointing at a missing article.
                demandeFournitureLigne.ArticleId = null;
                demandeFournitureLigne.Article   = null;
                return;
            }

            // Donner une désignation différente à l'article (on ne touche pas aux génériques)
            if (art.ArticleModele != null && !art.ArticleModele.Generique)
                demandeFournitureLigne.Designation = null;

            // Prix de vente
            demandeFournitureLigne.PrixDeVenteUnitaireHT = art.PrixDeVente;

            // Taux de TVA : celui du modèle de l'article ; sans taux, il reste à zéro.
            var tauxDeTva = Set<ArticleModele>().Where(m => m.Id == art.ArticleModeleId).Select(m => m.TauxDeTVA).FirstOrDefault();
            if (tauxDeTva != null) demandeFournitureLigne.TauxDeTva = tauxDeTva.Taux;

            // Affecter la ligne à l'article de l'inventaire magasin demandeur
            if (dfo?.TypeVentil == TypeVentil.Manuelle)
                if (dfo.MagasinId != null)
                {
                    // Only manual ventilation with a requesting store links the line to that
                    // store's stock item; if the store does not stock the article, the link is
                    // left unchanged.
                    var artMagDemandeur = Set<ArticleMagasin>().AsNoTracking().FirstOrDefault(x => x.ArticleId == art.Id && x.MagasinId == dfo.MagasinId);
                    if (artMagDemandeur != null)
                        demandeFournitureLigne.ArticleMagasinDemandeurId = artMagDemandeur.Id;
                }
        }

        /// <summary>
        /// Extension après l'ajout (ou edition d'une ligne DFO).
        /// </summary>
        /// <param name="entity">Le modèle <see cref="DemandeFournitureLigne"/>.</param>
        public override void OnAfterAdded(DemandeFournitureLigne entity)
        {
            base.OnAfterAdded(entity);
        }

        /// <summary>
        /// Extension après la mise à jour (ou edition d'une ligne DFO).
        /// </summary>
        /// <param name="entity">Le modèle <see cref="DemandeFournitureLigne"/>.</param>
        public override void OnAfterUpdated(DemandeFournitureLigne entity)
        {
            base.OnAfterUpdated(entity);
        }
    }
}
