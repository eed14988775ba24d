using Dalrozo.Data.Services.Configuration;
using FluentScheduler;
using log4net;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Dalrozo.Data.Services.Scheduler
{
	public class ScheduledAlertesRegistry : IScheduledAlertesRegistry
	{
		#region Constructeur

		public ScheduledAlertesRegistry(IConfigurationApplicationService configApplicationService, IServiceScopeFactory serviceScopeFactory, IDalrozoWebLogManager logManager)
		{
			ConfigApplicationService = configApplicationService;
			ServiceScopeFactory = serviceScopeFactory;
			Log = logManager.Log;
		}

		#endregion Constructeur

		#region Propriétés

		private IConfigurationApplicationService ConfigApplicationService { get; set; }

		private IServiceScopeFactory ServiceScopeFactory { get; }

		private ILog Log { get; }

		private int HeureExport { get; set; }

		#endregion Propriétés

		#region Méthodes

		public void TryInitialiser()
		{
			try
			{
				Initialiser();
			}
			catch (Exception ex)
			{
				Log.Error(ex.GetBaseException().Message);
			}
		}

		/// <summary>
		/// Méthode permettant de démarrer la planification pour les alertes par observateur
		/// </summary>
		/// <returns>"OK" si pas d'erreurs sinon retourne la raison de l'erreur</returns>
		public string Initialiser()
		{
			string resultat;

			// The send time is stored in minutes after midnight, e.g. 510 gives 8h30; a missing
			// value gives 0, which is midnight.
			HeureExport = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.AlerteObservateurHeureEnvoiMail).IntValue.GetValueOrDefault();

			// BoolValue.Value throws when the parameter has no value; TryInitialiser logs that
			// error instead of rethrowing it.
			if (ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.AlerteObservateurActif).BoolValue.Value)
			{
				Log.Info("Envois de mails : Actif");
				resultat = PlanifierAlertes();
				Log.Info(string.Format("Envois de mails : Tous les jours à {0}h{1}", TimeSpan.FromMinutes(HeureExport).Hours, TimeSpan.FromMinutes(HeureExport).Minutes));
				// Start is called again after PlanifierAlertes has already started the manager.
				JobManager.Start();
			}
			else
			{
				Log.Info("Envois de mails : Inactif");
				resultat = SupprimerAlertes();
				if (!string.IsNullOrEmpty(resultat))
				{
					Log.Info("Envois de mails : " + resultat);
				}
			}

			return resultat;
		}

		// #alertes-observateurs : Corps du job AlertesObservateurs
		private void ScheduleAlertes()
		{
			Action job = () =>
			{
				ExecuteAlertes();
			};

			Action<Schedule> schedule = (s) =>
			{
				// manage schedule options (see FluentScheduler docs for more info)
				s.WithName("Alertes").ToRunEvery(1).Days().At(TimeSpan.FromMinutes(HeureExport).Hours, TimeSpan.FromMinutes(HeureExport).Minutes);
			};

			JobManager.AddJob(job, schedule);
		}

		/// <summary>
		/// Méthode permettant de modifier la planification pour les alertes par observateur
		/// </summary>
		/// <returns>"OK" si pas d'erreurs sinon retourne la raison de l'erreur</returns>
		public string PlanifierAlertes()
		{
			try
			{
				// Arrête toutes les tâches en cours
				JobManager.StopAndBlock();

				// Si la planification existe
				if (JobManager.GetSchedule("Alertes") != null)
				{
					// On la supprime
					JobManager.RemoveJob("Alertes");
					// On ajoute une nouvelle planification
					ScheduleAlertes();
					// Redémarre les tâches planifiées
					JobManager.Start();
					return "OK : Modification de la planification réussie.";
				}

				// On ajoute une nouvelle planification
				ScheduleAlertes();
				// Redémarre les tâches planifiées
				JobManager.Start();
				return "OK : Ajout de la planification réussi.";
			}
			catch
			{
				JobManager.Start();
				return "Echec de la modification de la planification.";
			}
		}

		/// <summary>
		/// Méthode permettant de stopper la planification pour les alertes par observateur
		/// </summary>
		/// <returns>"OK" si pas d'erreurs sinon retourne la raison de l'erreur</returns>
		public string SupprimerAlertes()
		{
			try
			{
				// Arrête toutes les tâches en cours
				JobManager.StopAndBlock();

				// Si la planification existe
				if (JobManager.GetSchedule("Alertes") != null)
				{
					// On la supprime
					JobManager.RemoveJob("Alertes");
					// Redémarre les tâches planifiées
					JobManager.Start();
					return "OK : Suppression de la planification réussie.";
				}
				JobManager.Start();
				return "OK";
			}
			catch
			{
				JobManager.Start();
				return "Echec de la suppression de la planification.";
			}
		}

		private void ExecuteAlertes()
		{
			// Each run gets its own scope, so the job and its context are resolved fresh and
			// disposed after the run rather than kept by this singleton-style registry.
			using (var scope = ServiceScopeFactory.CreateScope())
			{
				scope.ServiceProvider.GetService<IAlertesJob>().Execute();
			}
		}

		#endregion Méthodes
	}
}
