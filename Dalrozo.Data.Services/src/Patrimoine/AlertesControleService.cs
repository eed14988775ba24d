using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.HOM;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Ressources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
	public class AlertesControleService : Service, IAlertesControlesService
	{
		private IBonsRoleTiersService BonsRoleTiersService { get; set; }
		private IDroitsRestrictifsService DroitsRestrictifsService { get; set; }
		private IListePatrimoineService ListePatrimoineService { get; set; }

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="dbContext">Contexte de base de données</param>
		public AlertesControleService(IDbContext dbContext, IBonsRoleTiersService bonsRoleTiersService, IListePatrimoineService listePatrimoineService, IDroitsRestrictifsService droitsRestrictifsService) : base(dbContext)
		{
			BonsRoleTiersService = bonsRoleTiersService;
			ListePatrimoineService = listePatrimoineService;
			DroitsRestrictifsService = droitsRestrictifsService;
		}

		/// <summary>
		/// Renvoie la liste des contrôles pour les convocations à faire
		/// </summary>
		/// <returns>La liste des contrôles pour les convocations à faire</returns>
		public IQueryable<Controle> GetControles(TypePatrimoine typePatrimoine, int utilisateurId)
		{
			// The same control can come out of the alert join several times, once per matching
			// alert, so duplicates are removed before sorting by next due date, then asset and
			// model labels.
			return GetControleCollection(typePatrimoine, utilisateurId).Distinct().AsQueryable().OrderBy(c => c.DateProchainControle).ThenBy(c => c.Patrimoine.LibelleComplet).ThenBy(c => c.Patrimoine.NumeroPatrimoine1).ThenBy(c => c.Patrimoine.NumeroPatrimoine2).ThenBy(c => c.ModeleControle.Libelle);
		}

		/// <summary>
		/// Renvoie la liste des contrôles pour les convocations à faire
		/// </summary>
		/// <returns>La liste des contrôles pour les convocations à faire</returns>
		private IEnumerable<Controle> GetControleCollection(TypePatrimoine typePatrimoine, int utilisateurId)
		{
			var alertesControleTiers = new List<int>();
			var serviceAffectationPatrimoine = new List<int?>();
			// On récupère la liste des alertes de contrôles des tiers
			if (typePatrimoine == TypePatrimoine.PatrimoineMobile)
			{
				alertesControleTiers = Set<AlerteControleTiers>().Where(a => a.UserId == utilisateurId && a.TypePatrimoineId == (int)typePatrimoine).Select(a => a.TiersId).ToList();
				if (alertesControleTiers.Any())
				{
					// On récupère tous les patrimoines affectés à un tiers pré-défini comme alertable par un service
					serviceAffectationPatrimoine = Set<BonsRoleTiers>().Where(a => a.TiersId != null && (int)a.RoleId == (int)RoleId.ServiceAffectation && a.PatrimoineId != null && (a.DateDeFin == null || a.DateDeFin >= System.DateTime.Now) && a.DateDeDebut < System.DateTime.Now && alertesControleTiers.Contains((int)a.TiersId)).Select(a => a.PatrimoineId).ToList();
				}
			}
			var alertesControle = Set<AlerteControle>().Where(a => a.Actif && a.UtilisateurId == utilisateurId);
			// Each control is paired with every active alert of the user and kept when the alert
			// targets it directly or through its control model. Controls past their end date, or
			// that have reached their maximum number of occurrences, are dropped.
			IQueryable<Controle> controle = Set<Controle>().SelectMany(c => alertesControle, (c, ac) => new { Controle = c, Alerte = ac }).Where(c => (c.Controle.Id == c.Alerte.ControleId || c.Controle.ModeleControleId == c.Alerte.ModeleControleId) && (c.Controle.DateFin == null || c.Controle.DateFin >= DateTime.Now) && (c.Controle.NbOccurrenceMaxi == null || c.Controle.NbControlesEffectues < c.Controle.NbOccurrenceMaxi)).Select(c => c.Controle).Include(c => c.Patrimoine).Include(c => c.Patrimoine.Affectations.Select(paf => paf.EquipementParent.Affectations)).Include(c => c.Periodicite1).Include(c => c.Periodicite2).Include(c => c.ModeleControle);
			// The restriction to assets assigned to the alertable third parties applies only when
			// that list is non-empty; an empty list leaves all controls in.
			if (serviceAffectationPatrimoine.Any())
			{
				controle = controle.Where(c => serviceAffectationPatrimoine.Contains(c.PatrimoineId));
			}
			// The alerts are loaded once so the per-control lookup below does not query the
			// database again.
			List<AlerteControle> alertesControle1 = alertesControle.ToList();
			System.DateTime now = GetCurrentDateTime();
			System.DateTime today = now.Date;
			var affectationsDroitsUtilisateurs = DroitsRestrictifsService.GetAffectations(AffectationType.DroitUtilisateurUniteRestructuration, utilisateurId, null).ToList();
			var listePatrimoineMobile = ListePatrimoineService.GetLignes(TypeListePatrimoine.PatrimoineMobile, utilisateurId).Select(l => l.PatrimoineId).ToList();
			var listePatrimoineEpi = ListePatrimoineService.GetLignes(TypeListePatrimoine.Epi, utilisateurId).Select(l => l.PatrimoineId).ToList();
			foreach (var controle1 in controle)
			{
				var patrimoine = controle1.Patrimoine;
				patrimoine.ComputedProperties = false;
				if (patrimoine.TypePatrimoine == TypePatrimoine.Pret)
				{
					// A loan is checked through the parent equipment of its current assignment; if
					// that is null, the next line skips it.
					patrimoine = patrimoine.AffectationCourante?.EquipementParent;
				}
				// TypePatrimoine is used as flags, so the asset must share at least one bit with
				// the requested type.
				if (patrimoine == null || patrimoine.Archivage || (patrimoine.TypePatrimoine & typePatrimoine) == 0 || (patrimoine is PatrimoineArticle && ((PatrimoineArticle)patrimoine).Desinvesti)) continue;
				// sortir lors d'une désaffectation (l'affectation doit disposer d'une date de fin future ou de la date actuelle)
				if (patrimoine.AffectationCourante != null && (!(patrimoine is PatrimoineArticle) || (((PatrimoineArticle)patrimoine).Affecte && patrimoine.Affectations != null && patrimoine.Affectations.Count > 0)))
				{
					var affectation = patrimoine.AffectationCourante;
					if (affectation.Desinvestissement) continue;
					if (affectation.DateFin.HasValue && affectation.DateFin < now) continue;
				}
				// sortir si pas les droits nécessaires ou non affiché dans le widget
				if (affectationsDroitsUtilisateurs.Any() && !affectationsDroitsUtilisateurs.Any(ua => BonsRoleTiersService.Any(RoleId.ComiteCharte, ua.AffectationId, brt => brt.ControleId == controle1.Id)) || (!IsInPool(listePatrimoineMobile, patrimoine, TypePatrimoine.PatrimoineMobile) || !IsInPool(listePatrimoineEpi, patrimoine, TypePatrimoine.Equipement, true))) continue;
				// An alert set on the control itself takes priority over one set on its model. The
				// join guarantees that one of the two exists, so First finds a match.
				var alerteControle = alertesControle1.FirstOrDefault(ac => ac.ControleId == controle1.Id);
				if (alerteControle == null)
				{
					alerteControle = alertesControle1.First(ac => ac.ModeleControleId == controle1.ModeleControleId);
				}
				// défini par date
				if (controle1.DateProchainControle != null)
				{
					var date = controle1.DateProchainControle.Value.Date;
					// With a due date of the 10th and 5 days of anticipation, the control is
					// listed from the 5th onwards.
					if (date <= today || date.AddDays(-alerteControle.NbJoursAnticipationAlerte) <= today)
					{
						yield return controle1;
						continue;
					}
				}
				// sinon on défini par compteur
				var vehiculeBase = controle1.Patrimoine as VehiculeBase;
				// Counter-based alerts need a vehicle whose calculation unit matches the first
				// periodicity: kilometres with kilometres, or hours with hours. Otherwise the
				// control is skipped.
				if (vehiculeBase == null || controle1.Periodicite1 == null || ((controle1.Periodicite1.TypePeriodicite != TypePeriodicite.Kilometres || vehiculeBase.UniteDeCalcul != UniteDeCalcul.Kilometres) && (controle1.Periodicite1.TypePeriodicite != TypePeriodicite.Heures || vehiculeBase.UniteDeCalcul != UniteDeCalcul.Heures))) continue;
				var compteur = vehiculeBase.Compteur;
				// With the next control due at 50000 and an anticipation of 1000, a counter of
				// 49000 or more lists it.
				if (controle1.CompteurProchainControle != null && (controle1.CompteurProchainControle <= compteur || (controle1.CompteurProchainControle - alerteControle.CompteurAnticipationAlerte <= compteur)))
				{
					yield return controle1;
				}
			}
		}

		/// <summary>
		/// Vérifie qu'un type patrimoine est dans une pool
		/// </summary>
		/// <param name="pool">Pool à vérifier</param>
		/// <param name="patrimoine">Patrimoine à vérifier</param>
		/// <param name="typePatrimoine">Type de patrimoine à vérifier</param>
		/// <param name="checkPret">A vérifier dans le cas d'un équipement est un prêt (on vérifie le patrimoine parent)</param>
		/// <returns></returns>
		private bool IsInPool(IEnumerable<int> pool, Dalrozo.Data.Models.Patrimoine.Patrimoine patrimoine, TypePatrimoine typePatrimoine, bool checkPret = false)
		{
			// True when the type does not concern this pool, when the pool is empty (no list means
			// no restriction), when checkPret is set and the equipment is not on loan, or when the
			// asset is in the pool.
			return ((patrimoine.TypePatrimoine & typePatrimoine) == 0 || !pool.Any() || (checkPret && patrimoine is Equipement && !((Equipement)patrimoine).FPret) || pool.Contains(patrimoine.Id));
		}
	}
}
