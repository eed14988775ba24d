/*
 * Exports the result of one saved query to a CSV or XML file and logs the run through a log4net
 * repository named "OpenData". Execute takes a static lock, finds or creates that repository, and
 * attaches a file appender, plus an error-mail appender when the query asks for one. It then calls
 * Export under the instance lock and shuts the repository down again. Export reads the query text
 * with ReadFile, runs it through the catalogue service and writes the file, turning any exception
 * into a logged error. Stop sets a flag, checked under the same instance lock, that makes later
 * runs skip the export.
 */
using System;
using System.Data;
using FluentScheduler;
using log4net;
using System.IO;
using Dalrozo.Data.Services;
using System.Web.Hosting;
using System.Xml.Serialization;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository;
using Dalrozo.Data.Models.OpenData;


using System.Text;
using Dalrozo;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Utils;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.OpenData;

namespace Dalrozo.Data.Services.Scheduler
{
    public class OpenDataJob : IOpenDataJob, IJob, IRegisteredObject
    {
        /// <summary>
        /// Guards _shuttingDown. Stop waits here for an export already in progress, and any Execute
        /// that enters afterwards sees the flag.
        /// </summary>
        private readonly object _lock = new object();

        // Serialises every use of the shared OpenData repository across all jobs.
        private static readonly object _repositoryLock = new object();

        /// <summary>
        /// Set by Stop and never cleared; once it is true, this instance no longer exports.
        /// </summary>
        private bool _shuttingDown;

        private Requete _requete;
        private ICatalogueService _serviceProvider;

        /// <summary>
        /// Reassigned on each Execute to the shared "OpenData" repository. ConfigureFileAppender
        /// and the final Shutdown both act on it, so it is only meaningful inside the static lock.
        /// </summary>
        private ILoggerRepository repository;
        protected IConfigurationApplicationService ConfigurationApplicationService { get; private set; }

        private ILog Log { get; set; }

        public OpenDataJob(ICatalogueService catalogueService, IConfigurationApplicationService configurationApplicationService)
        {
            _serviceProvider = catalogueService;
            // Registering here lets the host call Stop before the application domain shuts down.
            // Only ASP.NET hosts (which mark their domains with .appVPath) take registered objects: outside
            // them the call does nothing on .NET, but under Mono it sets up System.Web, whose configuration
            // system then no longer reads an application domain's own configuration file.
            if (AppDomain.CurrentDomain.GetData(".appVPath") != null)
                HostingEnvironment.RegisterObject(this);

            ConfigurationApplicationService = configurationApplicationService;
        }

        /// <summary>
        /// Attaches the appenders to the root of the current repository, so Execute must have set
        /// repository first. The root level is then set to All, leaving each appender's own
        /// threshold to decide what it writes: the file gets every level, the mail only errors.
        /// </summary>
        public void ConfigureFileAppender(string logFile, string pathLogFile, bool fGenerer_fpj, bool fEnvoyerMail)
        {
            var fileAppender = GetFileAppender(logFile, pathLogFile, fGenerer_fpj);
            if (fEnvoyerMail)
            {
                var smtpAppender = GetSMTPAppender(logFile);
                log4net.Config.BasicConfigurator.Configure(repository, new IAppender[] { fileAppender, smtpAppender});
            }
            else
                log4net.Config.BasicConfigurator.Configure(repository, new IAppender[] { fileAppender});


            ((log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository(repository.Name)).Root.Level = log4net.Core.Level.All;
        }

        /// <summary>
        /// Builds a mail appender that sends only Error and above to the addresses in
        /// Requete.mails_erreur, so Requete must be set before it is called. The sender defaults to
        /// a fixed value. When the sender-name option is on, the sender becomes the application
        /// name followed by the configured name. The stored SMTP password is decrypted only when
        /// one is configured; otherwise an empty password is used.
        /// </summary>
        private IAppender GetSMTPAppender(string logFile)
        {

            string passwordSMTP = string.Empty;
            string passwordSMTPCrypte = ConfigurationApplicationService.GetValue<string>(ParametreConfigApplication.MessagerieSmtpPasswordSerialization);
            string emetteur = "Dalrozo noreply-dalrozo@mailer.example";
            if (ConfigurationApplicationService.GetValue<bool>(ParametreConfigApplication.MessagerieNomEmetteurActif))
            {
                string emetteuroriginal = ConfigurationApplicationService.GetValue<string>(ParametreConfigApplication.MessagerieNomEmetteur);
                string applicationName = ConfigurationApplicationService.GetValue<string>(ParametreConfigApplication.ApplicationName);
                // An empty configured name keeps the default sender.
                if (emetteuroriginal.Length > 0)
                {
                    emetteur = applicationName + " " + emetteuroriginal;
                }
            }
            if (!string.IsNullOrEmpty(passwordSMTPCrypte))
            {
                passwordSMTP = new Dalrozo.Utils.DalrozoEncrypter().Decrypt(passwordSMTPCrypte);
            }
            PatternLayout patternLayoutErreur = new PatternLayout("%date %-5level %logger - %message%newline");
            var smtpErreurApender = new SmtpAppender
            {
                Authentication = SmtpAppender.SmtpAuthentication.Basic,
                BodyEncoding = System.Text.Encoding.UTF8,
                From = emetteur,
                To = Requete.mails_erreur,
                Subject = "[DalrozoWeb OpenData] Erreur - " + logFile,
                Port = ConfigurationApplicationService.GetValue<int>(ParametreConfigApplication.MessagerieSmtpPort),
                Username = ConfigurationApplicationService.GetValue<string>(ParametreConfigApplication.MessagerieSmtpUsername),
                Password = passwordSMTP,
                SmtpHost = ConfigurationApplicationService.GetValue<string>(ParametreConfigApplication.MessagerieSmtpServer),
                Threshold = log4net.Core.Level.Error,
                Layout = patternLayoutErreur,
                EnableSsl = ConfigurationApplicationService.GetValue<bool>(ParametreConfigApplication.MessagerieConnexionSecurisee)
        };
            return smtpErreurApender;
        }

        /// <summary>
        /// Returns an activated rolling file appender that writes every level in UTF-8, with the
        /// same line layout as the mail.
        /// </summary>
        private IAppender GetFileAppender(string logFile, string pathLogFile, bool fGenerer_fpj)
        {
            PatternLayout patternLayout = new PatternLayout("%date %-5level %logger - %message%newline");
            patternLayout.ActivateOptions();

            // With fGenerer_fpj, pathLogFile serves as the directory and each file name comes from
            // DatePattern. For logFile "export" the files are named export-, then the date in
            // yyyy-MM-dd form, then .log. They roll by both date and size (Composite), and up to
            // 100 backups are kept.
            if (fGenerer_fpj)
            {
                var rollingFileAppender = new RollingFileAppender
                {
                    File = pathLogFile,
                    Encoding = Encoding.UTF8,
                    Threshold = log4net.Core.Level.All,
                    Layout = patternLayout,
                    DatePattern = "'" + logFile + "-'yyyy-MM-dd'.log'",
                    RollingStyle = RollingFileAppender.RollingMode.Composite,
                    PreserveLogFileNameExtension = true,
                    AppendToFile = true,
                    StaticLogFileName = false,
                    MaxSizeRollBackups = 100
                };
                rollingFileAppender.ActivateOptions();

                return rollingFileAppender;
            }
            else
            {
                // Otherwise a single fixed file, pathLogFile\logFile.log, is appended to and rolls
                // over once it reaches 1024 * 1024 = 1,048,576 bytes.
                var rollingFileAppender = new RollingFileAppender
                {
                    File = pathLogFile + @"\" + logFile + ".log",
                    Encoding = Encoding.UTF8,
                    Threshold = log4net.Core.Level.All,
                    Layout = patternLayout,
                    AppendToFile = true,
                    StaticLogFileName = true,
                    MaxFileSize = 1024 * 1024
                };
                rollingFileAppender.ActivateOptions();

                return rollingFileAppender;
            }
        }

        /// <summary>
        /// Requete à exécuter
        /// </summary>
        public Requete Requete
        {
            get { return _requete; }
            set { _requete = value; }
        }

        /// <summary>
        /// Service d'accès aux données
        /// </summary>
        public ICatalogueService ServiceProvider
        {
            get { return _serviceProvider; }
            set { _serviceProvider = value; }
        }

        /// <summary>
        /// Implémentation de l'interface Ijob
        /// </summary>

        public void Execute()
        {
            // The repository, its appenders and its Shutdown are shared by name across every
            // OpenDataJob instance. This static lock keeps one run's configuration and shutdown
            // from overlapping another's.
            lock (_repositoryLock)
            {
            repository = null;
            // Reuses the repository if an earlier run created it, because creating a second
            // repository with the same name fails.
            foreach (var item in log4net.LogManager.GetAllRepositories())
            {
                if (item.Name.Equals("OpenData"))
                {
                    repository = item;
                    break;
                }
            }

                
            if (repository == null) { repository = log4net.LogManager.CreateRepository("OpenData"); }

            // The logger is named after the query title, which is what %logger prints on each log
            // line.
            Log = log4net.LogManager.GetLogger("OpenData", Requete.titre);

            // Without a log directory, the files go to a relative logs folder, resolved against
            // the process's current directory.
            if (String.IsNullOrEmpty(Requete.repertoire_log))
            {
                ConfigureFileAppender(Requete.fichier_export, @"logs\", Requete.fGenerer_fpj, Requete.fEnvoyerErreurParMail);
            }
            else
            {
                ConfigureFileAppender(Requete.fichier_export, Requete.repertoire_log + @"\", Requete.fGenerer_fpj, Requete.fEnvoyerErreurParMail);
            }


            // Holding the instance lock across Export makes a concurrent Stop wait until this
            // export has finished.
            lock (_lock)
            {
                if (_shuttingDown)
                    return;
                Log.Info("Début de l'éxécution du jeu de données " + Requete.titre);
                Export();
                Log.Info("Fin de l'éxécution du jeu de données " + Requete.titre);
            }
            // Closes the appenders attached above and releases the log files until the next run
            // configures the repository again.
            repository.Shutdown();
            }
        }

        /// <summary>
        /// Does nothing when Requete is null. Otherwise the output format is matched
        /// case-insensitively and CSV is tested first. A format containing both words therefore
        /// produces a CSV file, and one containing neither writes no file and logs nothing.
        /// </summary>
        public void Export()
        {
            try
            {
                if (Requete != null)
                {
                    // ReadFile returns an empty string when requete_export is null or empty.
                    var requete = ReadFile(Requete.requete_export);

                    if (Requete.format_sortie.ToUpper().Contains("CSV"))
                    {
                        DataRowCollection result = _serviceProvider.ExecuteQueryCSV(requete);

                        // FileMode.Create overwrites any earlier export with the same name in
                        // chemin_export.
                        using (var stream = File.Open((Requete.chemin_export + @"\" + Requete.fichier_export + ".csv"), FileMode.Create))
                        {
                            var csv_writer = new Formatter.CsvWriter(Requete.fSansEntete);
                            // Wait blocks until the asynchronous write finishes. A failure inside
                            // it surfaces as an AggregateException, which GetBaseException in the
                            // handler unwraps.
                            csv_writer.writeStream(result, stream).Wait();
                            stream.Close();
                            Log.Info(string.Format("Génération du fichier CSV pour la requête {0} réussi : {1} ligne(s) exportée(s)", Requete.titre, result.Count));
                        }
                    }
                    else if (Requete.format_sortie.ToUpper().Contains("XML"))
                    {
                        DataTable result = _serviceProvider.ExecuteQuery(requete);
                        // The XML file takes the same folder and base name as the CSV case, with a
                        // .xml extension.
                        string file = Requete.chemin_export + @"\" + Requete.fichier_export + ".xml";
                        var xml = new XmlSerializer(typeof(DataTable));

                        using (var stream = File.Open((file), FileMode.Create))
                        {
                            xml.Serialize(stream, result);
                            stream.Close();
                            Log.Info(string.Format("Génération du fichier XML pour la requête {0} réussi: {1} ligne(s) exportée(s)", Requete.titre, result.Rows.Count));
                        }
                    }
                }
            }
            catch (Exception except)
            {
                string message;
                // Order matters because several of these types derive from later ones.
                // PathTooLongException and DirectoryNotFoundException are IOExceptions, and
                // ArgumentNullException is an ArgumentException, so each is tested before its base
                // type. Any other exception gets the generic message.
                if (except is InvalidOperationException)
                    message = "Appel de la méthode invalide";
                else if (except is ArgumentNullException)
                    message = "Le chemin du fichier de sortie est vide ou la requête est vide.";
                else if (except is PathTooLongException)
                    message = "Le chemin de sortie dépasse le nombre de caractères autorisés.";
                else if (except is ArgumentException || except is DirectoryNotFoundException)
                    message = "Le chemin du fichier de sortie n'est pas valide.";
                else if (except is IOException)
                    message = "Une erreur d’E/S s’est produite lors de l’ouverture du fichier.";
                else if (except is UnauthorizedAccessException)
                    message = "Vous ne possédez pas les droits d'écriture sur le fichier de sortie.";
                else
                    message = "Erreur";

                // Logged at Error level, so the message also goes out by mail when the query
                // enables it. GetBaseException supplies the innermost exception's text.
                Log.Error(message + Environment.NewLine + except.GetBaseException().Message);
            }
        }

        /// <summary>
        /// Called by the ASP.NET host before shutdown. Taking the lock makes it wait for a running
        /// export, and later runs return before exporting.
        /// </summary>
        public void Stop(bool immediate)
        {
            lock (_lock)
            {
                _shuttingDown = true;
            }

            // Unregisters only under the same condition in which the constructor registers.
            if (AppDomain.CurrentDomain.GetData(".appVPath") != null)
                HostingEnvironment.UnregisterObject(this);
        }

        /// <summary>
        /// Lit un fichier contenant une requete
        /// </summary>
        /// <param name="fileName">Chemin du fichier</param>
        /// <returns><see cref="System.String"/> Retourne la requète</returns>
        private string ReadFile(string fileName)
        {
            string result = string.Empty;
            // Normalises the query text. Each line is trimmed, which also drops a trailing
            // carriage return, and the lines are joined with "\n" without a final one. Empty lines
            // are dropped, but lines of only spaces become empty lines. For "SELECT *\r\n  FROM
            // t\n\n" the result is "SELECT *\nFROM t".
            if (!string.IsNullOrEmpty(fileName))
            {
                result = File.ReadAllText(fileName);
                var lines = result.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

                result = string.Empty;
                foreach (var line in lines)
                {
                    result += line.Trim() + "\n";
                }

                // Removes the "\n" added after the last line. When the file held no lines, result
                // is empty and LastIndexOf returns -1, so nothing is removed.
                int posRemove = result.LastIndexOf("\n");
                if (posRemove >= 0)
                    result = result.Remove(posRemove);
            }
            return result;
        }
    }
}
