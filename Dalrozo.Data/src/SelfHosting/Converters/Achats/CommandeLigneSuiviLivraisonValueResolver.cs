/*
 * Builds the delivery-tracking rows for a purchase order, with one row for each ventilation of
 * each order line. Each row carries the ordered and delivered quantities, the amounts before and
 * after discount, the VAT, and every delivery-note entry linked to that ventilation.
 */
using AutoMapper;
using Dalrozo.Data.DTOs.Achats;
using Dalrozo.Data.Models.Achats;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.SelfHosting.Converters.Achats
{
	public class CommandeLigneSuiviLivraisonValueResolver : ICommandeLigneSuiviLivraisonValueResolver
    {
        public ICollection<CommandeLigneSuiviLivraisonDTO> Resolve(Commande source, CommandeSuiviLivraisonDTO destination, ICollection<CommandeLigneSuiviLivraisonDTO> destMember, ResolutionContext context)
		{
			var retour = new List<CommandeLigneSuiviLivraisonDTO>();
			
			foreach (var ligne in source.Lignes)
			{
				foreach (var ventilationLigne in ligne.VentilationLignes)
				{
					// Only the delivery lines tied to this ventilation are kept; the query is
					// deferred and runs twice, once for the Sum and once for the loop below.
					var livraisonLignes = ligne.LivraisonLignes.Where(ll => ll.CommandeVentilLigneId == ventilationLigne.Id);
					// Pre-tax amount is the ventilated quantity times the line unit price, e.g. 3
					// × 12.5 = 37.5.
					var montantHT = ventilationLigne.QuantiteCommandee * ligne.PrixHT;
					// Line and global discounts are combined as r + g − r·g, i.e. 1 − (1 − r)(1 −
					// g); with r = 0.10, g = 0.20 and 100 HT this gives 0.28 × 100 = 28.
					var montantRemise = (ligne.Remise + source.RemiseGlobale - ligne.Remise * source.RemiseGlobale) * montantHT;
					var modelLigne = new CommandeLigneSuiviLivraisonDTO()
					{
						Designation = (ligne.ArticleId != null && !ligne.Article.ArticleModele.Generique) ? ligne.Article.DesignationComplet : ligne.Designation,
						ReferenceFournisseur = ligne.ReferenceFournisseur,
						Imputation = ventilationLigne.BudgetReelId == null ? null : ventilationLigne.BudgetReel.ToString(),
						QuantiteCommandee = ventilationLigne.QuantiteCommandee,
						QuantiteLivree = livraisonLignes.Sum(ll => ll.QteLivree),
						MontantHT = montantHT,
						MontantRemise = montantRemise,
						MontantTVA = ligne.TauxTVA * (montantHT - montantRemise),
						Nomenclature = ligne.NomenclatureId == null ? null : ligne.Nomenclature.Numero
					};

					modelLigne.LivraisonLignes = new List<SuiviLivraisonLigneDTO>();
					foreach (var livraisonLigne in livraisonLignes)
					{
						modelLigne.LivraisonLignes.Add(new SuiviLivraisonLigneDTO()
						{
							DateDeLivraison = livraisonLigne.BonDeLivraison.DateDeLivraison,
							NumeroBLFournisseur = livraisonLigne.BonDeLivraison.NumeroBLFournisseur,
							QuantiteLivree = livraisonLigne.QteLivree
						});
					}

					retour.Add(modelLigne);
				}
			}

			return retour;
		}
    }
}
