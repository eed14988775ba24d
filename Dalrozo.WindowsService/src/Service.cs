using Dalrozo.Data.SelfHosting;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Web.Http.SelfHost;

namespace Dalrozo.WindowsService
{
    /// <summary>
    /// Classe permettant d'installer les <see cref="Service"/> à l'aide d'une ligne de commande
    /// ( Main(string[] args) mode = '/I' pour l'installation, '/U' pour la supprimer ).
    /// </summary>
    [RunInstaller(true)]
    public class ServiceInstaller : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceInstaller()
        {
            // The installer reads the same ServiceName setting as the running service, so
            // installing and uninstalling target the same registration.
            string serviceName = Service.GetServiceName();
            ServiceProcessInstaller installer1 = new ServiceProcessInstaller();
            // LocalSystem lets the service bind its HTTP port and create its event log source
            // without a separate account.
            installer1.Account = ServiceAccount.LocalSystem;
            Installers.Add(installer1);
            System.ServiceProcess.ServiceInstaller installer2 = new System.ServiceProcess.ServiceInstaller();
            installer2.ServiceName = serviceName;
            installer2.DisplayName = serviceName;
            installer2.StartType = ServiceStartMode.Automatic;
            Installers.Add(installer2);
        }
    }

    /// <summary>
    /// Classe représentant un "WindowsService".
    /// </summary>
    public class Service : ServiceBase
    {
        HttpSelfHostServer server = null;
        DalrozoSelfHostConfiguration config = null;
        System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="Service" />.
        /// </summary>
        public Service()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Retourne le nom du Service au travers du fichier de configuration.
        /// </summary>
        /// <returns></returns>
        public static string GetServiceName()
        {
            // The name is read from the executable's own configuration file, so the installer,
            // Install and IsServiceInstalled all use the same value. A missing ServiceName key
            // makes this throw.
            return ((AppSettingsSection)ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location).GetSection("appSettings")).Settings["ServiceName"].Value;
        }

        /// <summary>
        /// Retourne une valeur indiquant si le service spécifié est installé.
        /// </summary>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        static bool IsServiceInstalled(string serviceName)
        {
            return ServiceController.GetServices().Any(s => s.ServiceName == serviceName);
        }

        /// <summary>
        /// Installe le service.
        /// </summary>
        public static void Install()
        {
            string serviceName = GetServiceName();
            //Supprime le service s'il existe déjà.
            if (IsServiceInstalled(serviceName))
            {
                // An existing registration with the same name is removed first so the installer
                // below does not fail on a duplicate service.
                Uninstall();
            }

            System.Configuration.Install.ManagedInstallerClass.InstallHelper(new[] { Assembly.GetExecutingAssembly().Location });
            //Démarre le service.
            using (ServiceController controller = new ServiceController(serviceName))
            {
                // Only a stopped service is started; any other state is left as it is.
                if (controller.Status == ServiceControllerStatus.Stopped) //Le service est 'Arrêté'.
                {
                    controller.Start();
                }
            }
        }

        /// <summary>
        /// Desinstalle le service.
        /// </summary>
        public static void Uninstall()
        {
            System.Configuration.Install.ManagedInstallerClass.InstallHelper(new[] { "/u", Assembly.GetExecutingAssembly().Location });
        }

        /// <summary>
        /// Actions exécutées lorsque le service démarre.
        /// </summary>
        /// <param name="args">Liste des arguments d'éxecution.</param>
        protected override void OnStart(string[] args)
        {
            try
            {
                // Récupération des éléments de configuration nécessaires à l'hébergement manuel de l'API web.
                string url = ConfigurationManager.AppSettings["Url"] + ":" + ConfigurationManager.AppSettings["Port"] + (ConfigurationManager.AppSettings["PathBase"] ?? string.Empty);
                // Préparation du serveur avec la configuration par défaut. Ce serveur devra être initialisé en utilisant la classe HttpSelfHostConfiguration.
                config = new DalrozoSelfHostConfiguration(url);

                try
                {
                    config.LogInfo("Démarrage du serveur Web à l'adresse " + url + "...");
                    server = new HttpSelfHostServer(config);
                    // The OData route is mapped after the server object exists and before it
                    // opens, because MapODataServiceRoute receives the server.
                    config.MapODataServiceRoute(server);
                    // Waiting on OpenAsync makes the port binding finish, or throw, inside
                    // OnStart, so a failure is caught by the handlers below rather than lost on
                    // another thread.
                    server.OpenAsync().Wait();
                    config.LogInfo("Serveur Web démarré : OK.");

                    //Try to connect to webserver...
                    try
                    {
                        // The self-test result never affects startup: any failure is ignored and
                        // the success message below is still logged.
                        config.GetTest(url);
                    }
                    catch (Exception)
                    {
                    }

                    config.LogInfo("--- Séquence de démarrage terminée avec succès ---");
                }
                catch (Exception ex)
                {
                    config.LogError(ex.GetBaseException().Message);
                    // Rethrowing hands the error to the outer handler so it also reaches the
                    // Windows event log, which still works when the server's own logging does not.
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged here and then rethrown, so Windows reports the start as
                // failed when the server never opened.
                this.LogEvent(ex.GetBaseException().Message, EventLogEntryType.Error);
                this.LogEvent(ex.StackTrace, EventLogEntryType.Error);
                throw;
            }
        }

        /// <summary>
        /// Envoi une notification d'évènement.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="type">Type du message (cf. <see cref="EventLogEntryType"/>.</param>
        /// <remarks>
        /// Les évènements sont loggés dans l'Observateur d'évènements de Windows (cf. https://docs.microsoft.com/en-us/dotnet/standard/events/how-to-log-events).
        /// </remarks>
        void LogEvent(string message, EventLogEntryType type)
        {
            string LogName = ServiceName + "Logger";    //Le nom de la source du log.
            string SourceName = LogName;
            // Creating an event source needs administrative rights; it happens once, and later
            // calls reuse the source named after the service plus "Logger".
            if (!EventLog.SourceExists(LogName))
            {
                EventLog.CreateEventSource(LogName, SourceName);
            }
            EventLog log = new EventLog
            {
                Source = LogName
            };
            log.WriteEntry(message, type);
        }

        /// <summary>
        /// Actions exécutées lorsque le service s'arrête.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                if (server != null)
                {
                    if (config != null)
                    {
                        //Logger Message: arret du service.
                        config.LogInfo("--- Arrêt du service ATALWEB ---");
                    }

                    // The server is closed and disposed only when OnStart created it, and the
                    // field is reset so a repeated stop does nothing.
                    server.CloseAsync().Wait();
                    server.Dispose();
                    server = null;
                }
            }
            catch (Exception ex)
            {
                this.LogEvent(ex.GetBaseException().Message, EventLogEntryType.Error);
                this.LogEvent(ex.StackTrace, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Libère les ressources allouées.
        /// </summary>
        /// <param name="disposing">Vrai si les ressources managées doivent être libérées.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialise les composants.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }

    /// <summary>
    /// Classe principale.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal pour l'application.
        /// </summary>
        static void Main(string[] args)
        {
            if (args != null && args.Any())
            {
                try
                {
                    // Only the first recognised switch, /I or /U in any case, runs, and the
                    // process then exits; unknown or blank arguments are skipped.
                    foreach (string s in args)
                    {
                        if (!string.IsNullOrWhiteSpace(s))
                        {
                            switch (s.ToUpper())    //Mode.
                            {
                                case "/I": //Installation d'un service.
                                    Service.Install();
                                    return;
                                case "/U": //Désinstallation d'un service.
                                    Service.Uninstall();
                                    return;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Install or uninstall failures end the process silently instead of falling
                    // through to run the service.
                    return;
                }
            }

            // With no recognised switch the process runs under the Service Control Manager.
            ServiceBase.Run(new Service());
        }
    }
}
