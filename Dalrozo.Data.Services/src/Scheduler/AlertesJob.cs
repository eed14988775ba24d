using System;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Patrimoine;
using FluentScheduler;
using log4net;
using System.Web.Hosting;

namespace Dalrozo.Data.Services.Scheduler
{
	public class AlertesJob : IAlertesJob, IJob, IRegisteredObject
	{
		private readonly object _lock = new object();
		private bool _shuttingDown;

		private IConfigurationApplicationService ConfigApplicationService { get; set; }

		public AlertesJob(IContext context, IAlertesModeleControleObservateurService alertesService, IDalrozoWebLogManager logManager)
		{
			Context = context;
			_serviceProvider = alertesService;
			Log = logManager.Log;
			// Registering with the ASP.NET hosting environment lets it call Stop during app-domain
			// shutdown.
			// Only ASP.NET hosts (which mark their domains with .appVPath) take registered objects: outside
			// them the call does nothing on .NET, but under Mono it sets up System.Web, whose configuration
			// system then no longer reads an application domain's own configuration file.
			if (AppDomain.CurrentDomain.GetData(".appVPath") != null)
				HostingEnvironment.RegisterObject(this);
		}

		private ILog Log { get; }

		private IAlertesModeleControleObservateurService _serviceProvider;

		public IAlertesModeleControleObservateurService ServiceProvider { get { return _serviceProvider; } set { _serviceProvider = value; } }

		protected IContext Context { get; private set; }

		public void Execute()
		{
			// The lock keeps a running send from overlapping with another run or with Stop.
			lock (_lock)
			{
				if (_shuttingDown)
				{
					return;
				}

				Log.Info("Envois de mails : Début de l'envoi de mails pour les alertes par observateur");

				_serviceProvider.SendMails();
				// Changes made while sending are saved once, after all mails have been sent.
				Context.SaveChanges();

				Log.Info("Envois de mails : Fin de l'envoi de mails pour les alertes par observateur");
			}
		}

		public void Stop(bool immediate)
		{
			// Locking here will wait for the lock in Execute to be released until this code can continue.
			lock (_lock)
			{
				Log.Info("Envois de mails : Arrêt de l'envoi de mails pour les alertes par observateur");
				_shuttingDown = true;
			}

			if (AppDomain.CurrentDomain.GetData(".appVPath") != null)
				HostingEnvironment.UnregisterObject(this);
		}
	}
}
