/*
 * Finds which equipment controls are due for each active observer alert and e-mails the people
 * concerned, one HTML table per control model and recipient address. SendMails is the entry point.
 * It calls GetControles, which runs GetControleCollection to check every active
 * RoleTiersAlerteControle against its model's open controls and to build new
 * RoleTiersAlerteControleLog entries. SendMails then groups those entries by model and address:
 * AddAlertesModeleControleObservateur chooses the table columns, AppendHtml renders the rows, and
 * BuildBody wraps the tables in a styled page with the configured text and a footer. Mails go out
 * through an SMTP client or, when the token parameter is on, through the V6 interface service.
 */
using Dalrozo.Utils;
using log4net;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Text;

using Dalrozo.Data.DTOs;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Configuration;
using System.Net.Mail;
using System.Net;
using Dalrozo.Data.Services.Interfaces.DalrozoV6;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// The instance keeps only its injected services. All other data lives in locals for the length
    /// of one SendMails call, so two calls share nothing but the context passed to the base class.
    /// </summary>
    public class AlertesModeleControleObservateurService : Service, IAlertesModeleControleObservateurService
    {
        #region Constructors
        /// <summary>
        /// dbContext goes to the base class. Only the Log property of logManager is kept, so the
        /// logger is fixed when the service is built.
        /// </summary>
        public AlertesModeleControleObservateurService(IDbContext dbContext, IConfigurationApplicationService configApplicationService, IDalrozoWebLogManager logManager, IInterfaceeDalrozoV6Service interfaceeDalrozoV6Service)
            : base(dbContext)
        {
            ConfigApplicationService = configApplicationService;
            Log = logManager.Log;
            InterfaceeDalrozoV6Service = interfaceeDalrozoV6Service;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Source of every mail setting: server, port, SSL, login, encrypted password, sender,
        /// subject, body, the token switch and the short label for headers. Values are read again
        /// at each use and are not cached here.
        /// </summary>
        private IConfigurationApplicationService ConfigApplicationService { get; set; }

        /// <summary>
        /// Getter-only, so it is set once in the constructor. Progress, per-mail failures and
        /// missing e-mail addresses found during a run are all written here.
        /// </summary>
        private ILog Log { get; }
        #endregion Properties

        #region Interfaced'une version V6
        /// <summary>
        /// Used only in the token branch of SendMails. There the boolean result of
        /// EnvoyerEMailAsync decides whether the entries of a mail keep Success = true.
        /// </summary>
        private IInterfaceeDalrozoV6Service InterfaceeDalrozoV6Service { get; set; }
        #endregion

        #region Public methods
        /// <summary>
        /// async void: the caller cannot await this method, so errors are logged in the outer
        /// catch and not thrown again. Sending runs only when an SMTP
        /// host and port are set, or when the web mail API is switched on.
        /// </summary>
        public async void SendMails()
        {
            // Any exception outside the per-mail try blocks ends the whole run here, including one
            // thrown while the alert list is being built, so no mail is attempted after it.
            try
            {
                // && binds tighter than ||, so this reads as (SMTP address set and port set) or
                // token switch on. With neither, no alert is evaluated and nothing is logged.
                if (!string.IsNullOrWhiteSpace(ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailSmtpServeurAdresse).TextValue)
                    && ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailSmtpServeurPort).IntValue != null ||
                    ConfigApplicationService.GetValue<bool>(Models.Configuration.ParametreConfigApplication.EnvoyerMailJeton))
                {
                    // Default subject and body. Inside the loops each mail resets them from its
                    // model or from the configuration before use.
                    var objet = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailObjet).TextValue;
                    var corps = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailCorps).TextValue;
                    // Evaluates all alerts at this point. The result wraps an in-memory list of
                    // the entries created in this run, and the filters below re-read that list, so
                    // Success flags set later land on these same objects.
                    IQueryable<Models.Patrimoine.RoleTiersAlerteControleLog> controles = GetControles();

                    // A stored Email value may hold several addresses separated by ';', which are
                    // split further down, so one string here can stand for several recipients.
                    var adresesMails = controles.Select(a => a.Email).Distinct().ToList();

                    // Ids of the controls behind the new entries. They are used only to find which
                    // control models are involved.
                    var occurencesControlesIds = controles.Select(a => a.ControleId).Distinct().ToList();
                    // conts remains a query over the controls. It is not a list, and it is used
                    // again inside the loops to pick one model's controls.
                    IQueryable<Controle> conts = Set<Controle>().AsNoTracking().Where(c => occurencesControlesIds.Contains(c.Id));

                    // Distinct model ids. Each model gives its own table, and so its own mail, for
                    // each address.
                    var modeleControleIntes = conts.Select(a => a.ModeleControleId).Distinct().ToList();

                    // Totals for the final log line. nbMailsEnvoyes counts mails that were sent,
                    // and nbControlesEnvoyes counts the table rows those mails carried.
                    int nbMailsEnvoyes = 0;
                    int nbControlesEnvoyes = 0;

                    // Envois pour chaque modele de control # tableau
                    if (!ConfigApplicationService.GetValue<bool>(Models.Configuration.ParametreConfigApplication.EnvoyerMailJeton))
                    {
                        // SMTP branch. Both server address and port must be set, otherwise the
                        // error after the block is logged and nothing is sent.
                        if (!string.IsNullOrWhiteSpace(ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailSmtpServeurAdresse).TextValue)
                        && ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailSmtpServeurPort).IntValue != null)
                        {
                            // Timeout is in milliseconds, so each Send waits at most 10 seconds.
                            // BoolValue.Value requires the SSL parameter to hold a value.
                            var mailClient = new SmtpClient(
                               ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailSmtpServeurAdresse).TextValue,
                               (int)ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailSmtpServeurPort).IntValue)
                            {
                                EnableSsl = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailSmtpServeurIsSSLEnabled).BoolValue.Value,
                                Timeout = 10000
                            };

                            // Credentials are set only when a login is configured. Otherwise the
                            // client keeps its default credential settings.
                            var identifiantServeurSMTP = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailSmtpServeurLogin).TextValue;
                            if (!string.IsNullOrWhiteSpace(identifiantServeurSMTP))
                            {
                                NetworkCredential smtpUserInfo;

                                // The login is trimmed of surrounding spaces. The password is left
                                // as stored until it is decrypted.
                                smtpUserInfo = new NetworkCredential { UserName = identifiantServeurSMTP.Trim() };
                                // The stored password is decrypted with DalrozoEncrypter. An empty
                                // stored value leaves the credential with no password.
                                var motDePasseServeurSMTP = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailSmtpServeurPassword).TextValue;
                                if (!string.IsNullOrEmpty(motDePasseServeurSMTP))
                                {
                                    smtpUserInfo.Password = new DalrozoEncrypter().Decrypt(motDePasseServeurSMTP);
                                }
                                // Default credentials are switched off together with setting
                                // Credentials, so the configured login is the one presented to the
                                // server.
                                mailClient.UseDefaultCredentials = false;
                                mailClient.Credentials = smtpUserInfo;
                            }

                            // Fallback sender. It is replaced only when the personalised-sender
                            // switch is on and a non-empty address is configured.
                            MailAddress addressExpediteur = new MailAddress("noreply-dalrozo@mailer.example", "Dalrozo");
                            // BoolValue.Value requires the personalisation parameter to hold a
                            // value.
                            if (ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailPersonnaliser).BoolValue.Value)
                            {
                                var adresseMailExpediteur = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailAdresse).TextValue;
                                var displayName = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailDisplayName).TextValue;
                                // In this branch the display name is taken only together with a
                                // configured address. An empty address keeps both the fallback
                                // address and the fallback name.
                                if (adresseMailExpediteur.Length > 0)
                                {
                                    addressExpediteur = new MailAddress(adresseMailExpediteur, displayName);
                                }
                            }

                            // Loop order is model, then stored address string, then each part of
                            // that string. Each combination with matching rows gives one mail.
                            foreach (var modeleControlId in modeleControleIntes)
                            {
                                // Read once per model and reused for every address of that model.
                                ModeleControle modeleControle = Set<ModeleControle>().AsNoTracking().FirstOrDefault(mc => mc.Id == modeleControlId);

                                foreach (var adr in adresesMails)
                                {
                                    // Example: Email "a@x;b@x" with three rows for this model
                                    // gives two mails, and each carries the same three-row table.
                                    foreach (var emailadr in adr.Split(';'))
                                    {
                                        // A fresh builder for each mail, so tables never
                                        // accumulate across recipients or models.
                                        StringBuilder html = new StringBuilder();
                                        // Rows are matched on the full stored string adr, not on
                                        // the split part. That is why every part receives the same
                                        // rows.
                                        var alertes = controles.Where(al => al.Email == adr);
                                        if (alertes.Any())
                                        {
                                            var conts2 = conts.Where(c => c.ModeleControleId == modeleControlId);
                                            // Keeps this address's rows whose control belongs to
                                            // the current model.
                                            var rtacl = alertes.Where(al => conts2.Select(oc => oc.Id).Distinct().Contains(al.ControleId));

                                            if (rtacl.Any())
                                            {
                                                // Subject and body are set again for every mail, so
                                                // one model's custom text never carries over to the
                                                // next model. A model with fPersonnaliserMail uses
                                                // its own subject or sentence when it is non-empty,
                                                // and the configured one otherwise.
                                                if (modeleControle.fPersonnaliserMail)
                                                {
                                                    if (!string.IsNullOrEmpty(modeleControle.ObjetMailObs))
                                                        objet = modeleControle.ObjetMailObs;
                                                    else
                                                        objet = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailObjet).TextValue;

                                                    if (!string.IsNullOrEmpty(modeleControle.PhraseMailObs))
                                                        corps = modeleControle.PhraseMailObs;
                                                    else
                                                        corps = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailCorps).TextValue;
                                                }
                                                else
                                                {
                                                    objet = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailObjet).TextValue;
                                                    corps = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailCorps).TextValue;
                                                }

                                                // Builds the table into html. It stays empty when
                                                // the model is null, and the length check below then
                                                // skips the send.
                                                AddAlertesModeleControleObservateur(html, rtacl, modeleControle);
                                                if (html.Length > 0)
                                                {
                                                    try
                                                    {
                                                        // new MailAddress throws FormatException for a
                                                        // malformed recipient. The first catch logs that
                                                        // together with the address.
                                                        var message = new MailMessage(addressExpediteur, new MailAddress(emailadr));
                                                        message.Subject = objet;
                                                        message.IsBodyHtml = true;
                                                        message.Body = BuildBody(html, corps);
                                                        // Synchronous send. A failure goes to the catches
                                                        // below, and the loops go on with the next address.
                                                        mailClient.Send(message);
                                                        var nbr = 0;
                                                        // Every row of rtacl already matches adr, so nbr
                                                        // ends up equal to the number of table rows in this
                                                        // mail.
                                                        foreach (var al in rtacl.Where(al => al.Email == adr)) { nbr++; }


                                                        Log.Info($"Envois de mails : Mail envoyé à {emailadr} concernant {nbr} contrôle(s).");
                                                        nbControlesEnvoyes += nbr;
                                                        nbMailsEnvoyes++;
                                                    }
                                                    catch (FormatException ex)
                                                    {
                                                        // Sets Success = false on the rows of the failed
                                                        // mail. These are the shared in-memory entries, so
                                                        // the flag stays with them. A sent mail leaves the
                                                        // true set when the entry was created.
                                                        foreach (var al in rtacl.Where(al => al.Email == adr))
                                                            al.Success = false;

                                                        Log.Error($"Envois de mails : adresse {emailadr} - {ex.Message}");
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        // Any other failure, such as an SMTP error or
                                                        // timeout, flags the rows the same way but logs only
                                                        // the message.
                                                        foreach (var al in rtacl.Where(al => al.Email == adr))
                                                            al.Success = false;

                                                        Log.Error($"Envois de mails : {ex.Message}");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Logged once after all models and addresses have been tried, with the
                            // counts of successful sends only.
                            Log.Info($"Envois de mails : Total : {nbMailsEnvoyes} Mail(s) envoyé(s) concernant {nbControlesEnvoyes} contrôle(s).");
                        }
                        else
                            Log.Error("Envois de mails : Le serveur SMTP (adresse + port) n'est pas configuré dans la configuration de l'application DALROZO.");
                    }
                    else
                    {
                        // Token branch. The API takes the sender as separate address and
                        // display-name strings, and each is replaced on its own when its
                        // personalised value is non-empty.
                        string adresseMailExpediteur = "noreply-dalrozo@Mailer.example";
                        string displayName = "Dalrozo";
                        // BoolValue.Value requires the personalisation parameter to hold a value,
                        // as in the SMTP branch.
                        if (ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailPersonnaliser).BoolValue.Value)
                        {
                            var adresseMailPersonnaliser = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailAdresse).TextValue;
                            var displayNamePersonnaliser = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailDisplayName).TextValue;
                            if (adresseMailPersonnaliser.Length > 0)
                            {
                                adresseMailExpediteur = adresseMailPersonnaliser;
                            }
                            if (displayNamePersonnaliser.Length > 0)
                            {
                                displayName = displayNamePersonnaliser;
                            }
                        }

                        // Same grouping as the SMTP branch: one call per model and address part
                        // that has rows for that model.
                        foreach (var modeleControlId in modeleControleIntes)
                        {
                            // Read once per model. A null result reaches the fPersonnaliserMail
                            // read below.
                            ModeleControle modeleControle = Set<ModeleControle>().AsNoTracking().FirstOrDefault(mc => mc.Id == modeleControlId);

                            foreach (var adr in adresesMails)
                            {
                                foreach (var emailadr in adr.Split(';'))
                                {
                                    StringBuilder html = new StringBuilder();
                                    var alertes = controles.Where(al => al.Email == adr);
                                    // Skipping early gives the same result as the nested Any check
                                    // in the SMTP branch.
                                    if (!alertes.Any())
                                        continue;

                                    var conts2 = conts.Where(c => c.ModeleControleId == modeleControlId);
                                    // Rows for this address whose control belongs to the current
                                    // model.
                                    var rtacl = alertes.Where(al => conts2.Select(oc => oc.Id).Distinct().Contains(al.ControleId));

                                    if (rtacl.Any())
                                    {
                                        // Same subject and body choice as the SMTP branch, reset
                                        // for each mail.
                                        if (modeleControle.fPersonnaliserMail)
                                        {
                                            if (!string.IsNullOrEmpty(modeleControle.ObjetMailObs))
                                                objet = modeleControle.ObjetMailObs;
                                            else
                                                objet = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailObjet).TextValue;

                                            if (!string.IsNullOrEmpty(modeleControle.PhraseMailObs))
                                                corps = modeleControle.PhraseMailObs;
                                            else
                                                corps = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailCorps).TextValue;
                                        }
                                        else
                                        {
                                            objet = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailObjet).TextValue;
                                            corps = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.EnvoyerMailCorps).TextValue;
                                        }

                                        // Same table building as the SMTP branch. An empty result
                                        // sends nothing.
                                        AddAlertesModeleControleObservateur(html, rtacl, modeleControle);
                                        if (html.Length > 0)
                                        {
                                            try
                                            {
                                                string subject = objet;
                                                string body = BuildBody(html, corps);
                                                // Awaited once per mail, so sends run one after
                                                // another. The address part is trimmed here before
                                                // it is passed on.
                                                var isSuccess = await InterfaceeDalrozoV6Service.EnvoyerEMailAsync(subject, body, adresseMailExpediteur, displayName, emailadr.Trim(), null, null, null, true, null);

                                                // The service reports failure through its result as
                                                // well as through exceptions. Both paths flag the
                                                // rows.
                                                if (isSuccess)
                                                {
                                                    var nbr = 0;
                                                    // As in the SMTP branch, nbr equals the number of
                                                    // rows in the table that was sent.
                                                    foreach (var al in rtacl.Where(al => al.Email == adr)) { nbr++; }

                                                    Log.Info($"Envois de mails : Mail envoyé à {emailadr} concernant {nbr} contrôle(s).");
                                                    nbControlesEnvoyes += nbr;
                                                    nbMailsEnvoyes++;
                                                }
                                                else
                                                {
                                                    // A false result flags the rows like an exception
                                                    // does, but logs a generic failure text without a
                                                    // message.
                                                    foreach (var al in rtacl.Where(al => al.Email == adr))
                                                        al.Success = false;

                                                    Log.Error($"Envois de mails : adresse {emailadr} - Echec de l'envoi");
                                                }
                                            }
                                            catch (FormatException ex)
                                            {
                                                // FormatException is logged with the address part,
                                                // then the loops continue.
                                                foreach (var al in rtacl.Where(al => al.Email == adr))
                                                    al.Success = false;

                                                Log.Error($"Envois de mails : adresse {emailadr} - {ex.Message}");
                                            }
                                            catch (Exception ex)
                                            {
                                                // Other exceptions are logged with their message
                                                // only, then the loops continue.
                                                foreach (var al in rtacl.Where(al => al.Email == adr))
                                                    al.Success = false;

                                                Log.Error($"Envois de mails : {ex.Message}");
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Totals cover only sends the service reported as successful.
                        Log.Info($"Envois de mails : Total : {nbMailsEnvoyes} Mail(s) envoyé(s) concernant {nbControlesEnvoyes} contrôle(s).");
                    }
                }

            }
            catch (Exception ex)
            {
                // Logged with the exception object, so the stack trace is kept along with the
                // message.
                Log.Error($"Envois de mails : {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Wraps the rendered tables in a full HTML page. {0} is the configured text, HTML-encoded
        /// with each Environment.NewLine turned into &lt;br/&gt;. {1} is the tables, inserted as
        /// they are because AppendHtml already encodes each cell. {2} is the encoded footer. CSS
        /// braces are doubled because the whole page is a string.Format template.
        /// </summary>
        private string BuildBody(StringBuilder html, string dalrozoWebAlerteControleCorpsMail)
        {
            // Example: body text "Hello" + NewLine + "See below" becomes "Hello<br/>See below",
            // and a '<' typed in the configured text comes out as "&lt;".
            return string.Format("<!DOCTYPE html>" +
                "<html><head>" +

                // Template
                "<style type='text/css'>" +

                // Global
                "body {{ font-family: Calibri, Candara, Segoe, 'Segoe UI', Optima, Arial, sans-serif; font-size: 11pt; }} " +
                "table {{ border-collapse: collapse; border: solid #9CC2E5 2.0pt; }} " +
                "table caption, table td, table th {{ padding: 3pt; }} " +
                "table caption {{ font-style:italic; }} " +
                "table th {{ color: white; }} " +
                "tr {{ border-left: solid #9CC2E5 2.0pt; border-right: solid #9CC2E5 2.0pt; }} " +
                // Controles
                ".controles caption, .controles th {{ border:solid #9CC2E5 2.0pt; }} " +
                ".controles caption {{ background:#EAEDEF; }} " +
                ".controles th {{ background:#5B9BD5; }} " +
                ".controles tr {{ border-left: solid #9CC2E5 2.0pt; border-right: solid #9CC2E5 2.0pt; }} " +
                ".controles td {{ border:solid #9CC2E5 1.0pt; background:#DEEAF6; }} " +
                // Observation
                ".uprow tr {{ border-left:solid #9CC2E5 2.0pt; border-right:solid #9CC2E5 2.0pt; }}" +
                ".uprow td {{ border-bottom:solid #9CC2E5 1.0pt; border-top:solid #9CC2E5 2.0pt; border-left:solid #9CC2E5 1.0pt; border-right:solid #9CC2E5 1.0pt; }}" +
                ".downrow tr {{ border-left:solid #9CC2E5 2.0pt; border-right:solid #9CC2E5 2.0pt; }}" +
                ".downrow td {{ border-bottom:solid #9CC2E5 2.0pt; border-top:solid #9CC2E5 1.0pt; border-left:solid #9CC2E5 1.0pt; border-right:solid #9CC2E5 1.0pt; }}" +

                "</style>" +
                // Template

                "</head><body>" +

                // Body
                "{0}" +
                // Tableaux
                "{1}" +
                // Footer
                "{2}" +

                "</body></html>",
                WebUtility.HtmlEncode(dalrozoWebAlerteControleCorpsMail).Replace(Environment.NewLine, "<br/>"),
                html,
                WebUtility.HtmlEncode(Strings.LogicielDalrozo));
        }

        /// <summary>
        /// One table column: header text, an optional .NET format string for the value, an optional
        /// marker, and the function that reads the value from a row. The type parameter is named
        /// RoleTiersAlerteControleLog, but it is a plain generic parameter that hides the entity
        /// type inside this class and binds to T in AppendHtml.
        /// </summary>
        private class Column<RoleTiersAlerteControleLog>
        {
            public string Header { get; set; }
            /// <summary>
            /// Used as the format part of a {0:...} item, for example a short date pattern. When
            /// null or empty, the value is printed with Convert.ToString.
            /// </summary>
            public string Format { get; set; }
            /// <summary>
            /// Never written into the HTML. AppendHtml compares it with Strings.Observations to
            /// find the observations column.
            /// </summary>
            public string Classes { get; set; }
            /// <summary>
            /// Called once per row for an ordinary cell. It is called twice for the observations
            /// cell when the first call returns a value.
            /// </summary>
            public Func<RoleTiersAlerteControleLog, object> Value { get; set; }
            public Column(string header, Func<RoleTiersAlerteControleLog, object> value, string format = null, string classes = null)
            {
                Header = header;
                Value = value;
                Format = format;
                Classes = classes;
            }
        }

        /// <summary>
        /// Appends one table to stringBuilder and returns whether it did. Without an observations
        /// column each record is one row of cells. When the last column is the observations column,
        /// each record becomes an uprow with the other cells plus a downrow whose single cell spans
        /// them, and the header gets a second row holding the observations title.
        /// </summary>
        private bool AppendHtml<T>(StringBuilder stringBuilder, IEnumerable<T> alertes, string classes, string caption, bool personnalise, params Column<T>[] columns)
        {
            // A null sequence appends nothing. An empty one is caught below by the rows length
            // check.
            if (alertes == null)
                return false;

            /******* construction des lignes *******/

            StringBuilder rows = new StringBuilder();
            StringBuilder downRow = new StringBuilder();

            // count is the number of columns before the last. With an observations column last, it
            // is also the colSpan of the downrow cell and of the second header row. Example: the
            // eight default columns give count 7. columns must hold at least one entry for the
            // next line.
            var count = columns.Count()-1;
            var lastCol = columns[count];
            // Only a last column marked as observations switches to the two-row layout. Such a
            // marker on any other column gives an ordinary cell.
            bool hasColumnObs = lastCol.Classes == Strings.Observations;
            foreach (var t in alertes)
            {
                downRow.Clear();
                // Every record opens an uprow, even in the one-row layout, where the uprow rules
                // simply style the cells.
                rows.Append("<tr class='uprow'>");
                foreach (var col in columns)
                {
                    // Since hasColumnObs means the marker is on the last column, this branch only
                    // handles the last column.
                    if (col.Classes == Strings.Observations && hasColumnObs)
                    {
                        if (col.Value != null)
                        {
                            // A null observation adds no downrow for that record.
                            if (col.Value(t) != null)
                            {
                                var value = col.Value(t);
                                // Closes the uprow, then writes the downrow, so in this layout
                                // each record's rows are closed here and not after the column
                                // loop.
                                rows.AppendFormat("</tr><tr class='downrow'><td colSpan='" + count.ToString() + "'>{0}</td></tr>", WebUtility.HtmlEncode(Convert.ToString(value == null ? string.Empty : string.IsNullOrEmpty(col.Format) ? value : string.Format("{0:" + col.Format + "}", value))));
                            }
                        }
                    }
                    else
                    {
                        // Ordinary cell. The value is read once.
                        var value = col.Value(t);
                        // Each value is formatted, then HTML-encoded, and null becomes an empty
                        // cell. Example: a date with Format "dd/MM/yyyy" is written through
                        // string.Format("{0:dd/MM/yyyy}", value).
                        rows.AppendFormat("<td>{0}</td>", WebUtility.HtmlEncode(Convert.ToString(value == null ? string.Empty : string.IsNullOrEmpty(col.Format) ? value : string.Format("{0:" + col.Format + "}", value))));
                    }
                }
                // In the one-row layout the row is closed after its last cell.
                if (!hasColumnObs)
                    rows.Append("</tr>");
            }

            // No records means no rows, so no table, caption or header is emitted.
            if (rows.Length == 0)
                return false;

            /******* construction des entetes de colonnes *******/

            var header = new StringBuilder();

            // One-row layout: one header cell per column in column order.
            if (!hasColumnObs)
            {
                foreach (var col in columns)
                {
                    header.AppendFormat("<th>{0}</th>", WebUtility.HtmlEncode(col.Header));
                }
                // Table shape: optional class attribute, optional encoded caption, header row,
                // then the rows, with a line break before and after.
                stringBuilder.AppendFormat(@"<br /><table{0}>{1}<tr>{2}</tr>{3}</table><br />",
                    string.IsNullOrEmpty(classes) ? string.Empty : string.Format(" class='{0}'", classes),
                    string.IsNullOrEmpty(caption) ? string.Empty : string.Format("<caption>{0}</caption>", WebUtility.HtmlEncode(caption)),
                    header,
                    rows
                );
            }
            else
            {

                // The observations header is left out of the first header row and placed in a
                // second row below it.
                foreach (var col in columns)
                {
                    if (col.Classes != Strings.Observations)
                        header.AppendFormat("<th>{0}</th>", WebUtility.HtmlEncode(col.Header));
                }

                // Ends the first header row early. The second header row opened next is closed by
                // the template's </tr> after {2}.
                header.Append("</tr>");

                var mlColumn = columns[columns.Count() - 1];

                // Example: with the default columns this row holds the observations title in one
                // th spanning 7 columns, under seven column titles.
                header.AppendFormat("<tr><th colSpan='" + count.ToString() + "'>{0}</th>", WebUtility.HtmlEncode(mlColumn.Header));

                stringBuilder.AppendFormat(@"<br /><table{0}>{1}<tr>{2}</tr>{3}</table><br />",
                string.IsNullOrEmpty(classes) ? string.Empty : string.Format(" class='{0}'", classes),
                string.IsNullOrEmpty(caption) ? string.Empty : string.Format("<caption colSpan='" + count.ToString() + "'>{0}</caption>", WebUtility.HtmlEncode(caption)),
                header,
                rows
                );
            }

            return true;
        }
        #endregion Public methods
        #region Methods
        /// <summary>
        /// Runs the full alert evaluation and keeps only entries whose Id is 0.
        /// GetControleCollection treats these as the entries created in this run, while saved logs
        /// with a positive Id were only loaded to decide first notices and reminders.
        /// </summary>
        public IQueryable<RoleTiersAlerteControleLog> GetControles()
        {
            // Distinct uses the entity's default equality. The filter is applied again each time
            // the result is enumerated, always over the same objects.
            return GetControleCollection().Distinct().Where(c => c.Id == 0).AsQueryable();
        }

        /// <summary>
        /// Builds the working list of notification logs. It starts with the saved logs of active
        /// alerts and adds a new entry for each tiers and control that needs a mail now. Each
        /// active alert is checked against its model's open controls and addressed either to one
        /// tiers or to the current holders of a role. New entries join the same list, so later
        /// alerts in the loop see them when they check for duplicates.
        /// </summary>
        private IEnumerable<RoleTiersAlerteControleLog> GetControleCollection()
        {
            // Only alerts flagged Actif are considered, both for matching saved logs and for
            // creating new entries.
            IQueryable<RoleTiersAlerteControle> alertesControle = Set<RoleTiersAlerteControle>().AsNoTracking().Where(a => a.Actif == true);

            // Pairs every saved log with every active alert and keeps pairs whose ids match, which
            // works as a join. Logs of inactive alerts are left out. ToList gives the mutable list
            // that the loop appends to.
            var controlesNotifies = Set<Models.Patrimoine.RoleTiersAlerteControleLog>().AsNoTracking()
                .SelectMany(cl => alertesControle, (cl, ac) => new { cl, ac })
                .Where(x => x.ac.Id == x.cl.RoleTiersAlerteControleId).Select(x => x.cl).ToList();
            // On PostgreSQL the alert rows are loaded into memory first, so the loop walks a list
            // instead of a query while its body runs its own queries.
            if (Context.IsPostgre())
                alertesControle = alertesControle.ToList().AsQueryable();

            foreach (var rtac in alertesControle)
            {
                // now and today are taken again for each alert. today drops the time part for
                // whole-day comparisons, while now is used for end dates and role periods.
                DateTime now = GetCurrentDateTime();
                DateTime today = now.Date;

                #region Préparer les données de base

                // Controls of this alert's model that are still open: no end date or one not yet
                // passed, and no occurrence cap or fewer done than the cap. Example:
                // NbOccurrenceMaxi 3 with 2 done is kept, and with 3 done it is dropped.
                var conts = Set<Controle>().AsNoTracking().Where(c => c.ModeleControleId == rtac.ModeleControleId &&
                    // Date de fin pas dépassée (ou pas de date de fin)
                    (c.DateFin == null || c.DateFin >= now) &&
                    // NbMaxi pas atteint (plus d'occurrences possibles)
                    (c.NbOccurrenceMaxi == null || c.NbControlesEffectues < c.NbOccurrenceMaxi));

                // Eager-loads the asset, its role holders, its assignments with the parent
                // equipment's assignments, and both periodicities, then materialises the list. The
                // checks below then read these navigation properties from memory.
                var affectationsQueryPatrimoine = conts.Include(c => c.Patrimoine);
                var affectationsQueryBonsRoleTiers = affectationsQueryPatrimoine.AsNoTracking()
                    .Include(c => c.Patrimoine.BonsRoleTiers);
                var affectationsQueryAffectationsPatrimoines = affectationsQueryBonsRoleTiers.AsNoTracking()
                    .Include(c => c.Patrimoine.Affectations.Select(paf => paf.EquipementParent.Affectations));
                var affectationsQueryPeriodicites = affectationsQueryAffectationsPatrimoines.AsNoTracking()
                    .Include(c => c.Periodicite1)
                    .Include(c => c.Periodicite2);
                var contsList = affectationsQueryPeriodicites.AsNoTracking().ToList().AsQueryable();

                #endregion Préparer les données de base

                // S'il est lié à un individu spécifique au lieu d'une fonction
                if (rtac.TiersObservateurId != null)
                {
                    // Only an active tiers is used, loaded with its addresses. An inactive or
                    // unknown tiers yields no entries for this alert.
                    var agent = Set<Tiers>().AsNoTracking().Include(t => t.Adresses).AsNoTracking().FirstOrDefault(t => t.Actif && t.Id == rtac.TiersObservateurId);

                    if (agent != null)
                    {
                        foreach (var c in contsList)
                        {
                            bool ajouter = false;
                            VehiculeBase vehicule = null;
                            Models.Patrimoine.Patrimoine patrimoine;

                            #region Exclure les contrôles sur des véhicules non opérationnels

                            // For an element, the checks apply to the parent equipment of its
                            // current assignment. Without such an assignment, patrimoine becomes
                            // null and the control is skipped.
                            patrimoine = c.Patrimoine;
                            patrimoine.ComputedProperties = false;
                            if (patrimoine.TypePatrimoine == TypePatrimoine.Element)
                            {
                                patrimoine = patrimoine.AffectationCourante?.EquipementParent;
                            }

                            // Archived assets are skipped, and so are articles flagged Desinvesti.
                            if (patrimoine != null && !patrimoine.Archivage)
                            {
                                if (!(patrimoine is Models.HOM.PatrimoineArticle) || !((Models.HOM.PatrimoineArticle)patrimoine).Desinvesti)
                                {
                                    // The assignment checks run for non-article assets and for
                                    // articles flagged Affecte. An article not flagged Affecte
                                    // passes without them.
                                    if (!(patrimoine is Models.HOM.PatrimoineArticle) || ((Models.HOM.PatrimoineArticle)patrimoine).Affecte)
                                    {
                                        var affectation = patrimoine.AffectationCourante;
                                        // A patrimony with no current assignment is not excluded
                                        // by these checks.
                                        if (affectation != null && affectation.Desinvestissement)
                                        {
                                            // Ne pas envoyer de mail si le patrimoine est déjà désinvesti mais pas archivé (car contrôle encore affecté au service propriétaire)
                                            continue;
                                        }
                                        // An assignment whose end date is earlier than now
                                        // excludes the control.
                                        if (affectation != null && affectation.DateFin != null && affectation.DateFin < now)
                                        {
                                            // Ne pas envoyer de mail si le patrimoine a été desinvesti
                                            continue;
                                        }
                                    }

                                    // The type is read from patrimoine, so an element whose parent
                                    // is a vehicle gets that vehicle's counter checks.
                                    if (patrimoine.TypePatrimoine == TypePatrimoine.Vehicule)
                                    {
                                        vehicule = patrimoine as VehiculeBase;
                                    }
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                continue;
                            }

                            #endregion Exclure les contrôles sur des véhicules non opérationnels

                            bool dateControleOk = false;

                            #region Réusissir le test de date

                            // A control with no next-control date can only qualify through the
                            // counter test.
                            if (c.DateProchainControle != null)
                            {
                                DateTime dpc = ((DateTime)c.DateProchainControle).Date;

                                // Example: next control on the 20th with NbJoursAnticipationAlerte
                                // 7 gives the 13th, so from the 13th on the control is due,
                                // including every day after the 20th.
                                if (dpc <= today || dpc.AddDays(-rtac.NbJoursAnticipationAlerte) <= today)
                                {
                                    // Si le contrôle est en retard ou si l'anticipation est ok
                                    dateControleOk = true;
                                }
                            }

                            // The counter test runs only when the date test failed, for a vehicle
                            // whose first periodicity uses the same unit as its counter: distance
                            // with kilometres, or hours with hours.
                            if (!dateControleOk && vehicule != null && c.Periodicite1 != null)
                            {
                                if ((c.Periodicite1.TypePeriodicite == TypePeriodicite.MilleDistance && vehicule.UniteDeCalcul == UniteDeCalcul.Kilomètre) ||
                                    (c.Periodicite1.TypePeriodicite == TypePeriodicite.MilleHeure && vehicule.UniteDeCalcul == UniteDeCalcul.Heure))
                                {
                                    // Ou si le compteur du véhicule est en retard ou si l'anticipation est ok
                                    int compteur = vehicule.Compteur;
                                    // Example: next control at 50000 with
                                    // CompteurAnticipationAlerte 1000 and a counter of 49200 gives
                                    // 49000 <= 49200, so the control is due. A null next counter
                                    // never qualifies.
                                    if (c.CompteurProchainControle != null &&
                                        (c.CompteurProchainControle <= compteur ||
                                        (c.CompteurProchainControle - rtac.CompteurAnticipationAlerte <= compteur)))
                                    {
                                        dateControleOk = true;
                                    }
                                }
                            }

                            #endregion Réusissir le test de date

                            if (dateControleOk)
                            {
                                // S'il ne manque pas une adresse mail à l'agent
                                var adresseMail = agent.Adresses.FirstOrDefault(a => a.Adresse.CodeTypeAdresse == 1 && !string.IsNullOrEmpty(a.Adresse.Email)); // 1  ==> CodeTypeAdresse Mail Professionnelle

                                // Uses the first address of type 1 with a non-empty e-mail.
                                // Without one, the agent is logged as an error and gets no entry
                                // for this control.
                                if (adresseMail == null || (adresseMail != null && string.IsNullOrEmpty(adresseMail.Adresse.Email)))
                                {
                                    Log.Error($"Envois de mails : Il n'y a aucune adresse mail référencée pour l'agent {(!string.IsNullOrEmpty(agent.Prenom) ? agent.Prenom + " " : "")}{agent.Nom}");
                                }
                                else
                                {
                                    // A saved log counts here only if it is for this agent and
                                    // control, shares the next-control date or the next counter
                                    // with the current control, and was sent on a day other than
                                    // today. With no such log, the control is added as a first
                                    // notice.
                                    if (controlesNotifies.FirstOrDefault(ac => ac.Id > 0 &&
                                        ac.TiersId == agent.Id &&
                                        ac.ControleId == c.Id &&
                                        !(ac.DateProchainControle != c.DateProchainControle &&
                                        ac.CompteurProchainControle != c.CompteurProchainControle) &&
                                        ac.DateNotification.Date != today)
                                    == null)
                                    {
                                        ajouter = true;
                                    }
                                    else
                                    {
                                        // Reminder by days, used only when a matching earlier
                                        // notice exists and NbJoursRappelAlerte is above zero.
                                        if (rtac.NbJoursRappelAlerte != null && rtac.NbJoursRappelAlerte > 0)
                                        {
                                            var ctl = controlesNotifies.Where(x => x.Id > 0 && x.DateNotification != null && x.TiersId == agent.Id && x.ControleId == c.Id &&
                                                    !(x.DateProchainControle != c.DateProchainControle && x.CompteurProchainControle != c.CompteurProchainControle)
                                            ).OrderByDescending(x => x.DateNotification).FirstOrDefault();

                                            // Example: last matching notice 10 days before today
                                            // with NbJoursRappelAlerte 7 gives 10 >= 7, so a
                                            // reminder is added. At 5 days it is not.
                                            if ((today - ((DateTime)ctl.DateNotification).Date).TotalDays >= (double)rtac.NbJoursRappelAlerte)
                                            {
                                                ajouter = true;
                                            }
                                        }

                                        // The counter reminder is tried only when the day rule did
                                        // not already add the control, and only for a vehicle
                                        // asset.
                                        if (!ajouter && c.Patrimoine.TypePatrimoine == TypePatrimoine.Vehicule && vehicule != null)
                                        {
                                            if (rtac.CompteurRappelAlerte != null && rtac.CompteurRappelAlerte > 0)
                                            {
                                                var ctl = controlesNotifies.Where(x => x.Id > 0 && x.CompteurNotification != null && x.TiersId == agent.Id && x.ControleId == c.Id &&
                                                               !(x.DateProchainControle != c.DateProchainControle && x.CompteurProchainControle != c.CompteurProchainControle)
                                                ).OrderByDescending(x => x.CompteurNotification).FirstOrDefault();

                                                // Example: counter 52000, last matching notice at
                                                // 50500, CompteurRappelAlerte 1000: 1500 >= 1000, so
                                                // a reminder is added.
                                                if ((vehicule.Compteur - (int)ctl.CompteurNotification) >= rtac.CompteurRappelAlerte)
                                                {
                                                    ajouter = true;
                                                }
                                            }
                                        }
                                    }

                                    // Stops a second entry in the same run for this agent and
                                    // control, for example when two alerts share the observer and
                                    // the model.
                                    if (ajouter && controlesNotifies.FirstOrDefault(ac => ac.Id == 0 &&
                                        ac.TiersId == agent.Id &&
                                        ac.ControleId == c.Id)
                                    == null)
                                    {
                                        #region Créer un log de contrôle

                                        // The new entry is passed to the context set and then
                                        // filled in memory. Success starts true, and SendMails
                                        // sets it to false if the mail carrying it fails.
                                        var controlelog = Set<RoleTiersAlerteControleLog>().Add(new RoleTiersAlerteControleLog());
                                        controlelog.RoleTiersAlerteControleId = rtac.Id;
                                        // Label, names, asset numbers and dates are copied onto
                                        // the entry at notification time, so the mail table reads
                                        // only from this entry.
                                        controlelog.LibelleModeleControle = rtac.ModeleControle.Libelle;
                                        controlelog.TiersId = agent.Id;
                                        controlelog.TiersCompleteText = (!string.IsNullOrEmpty(agent.Prenom) ? agent.Prenom + " " : "") + agent.Nom;
                                        controlelog.ControleId = c.Id;
                                        controlelog.DateNotification = now;
                                        controlelog.Email = adresseMail.Adresse.Email;
                                        // The control's own observations are used first, then the
                                        // model's, otherwise null, which gives no downrow in the
                                        // mail.
                                        controlelog.Observations = !string.IsNullOrEmpty(c.Observations) ? c.Observations : (!string.IsNullOrEmpty(c.ModeleControle.Observations) ? c.ModeleControle.Observations : null);
                                        controlelog.PatrimoineCompleteText = c.Patrimoine.CompleteText;
                                        controlelog.PatrimoineNumeroPatrimoine1 = c.Patrimoine.NumeroPatrimoine1;
                                        controlelog.PatrimoineNumeroPatrimoine2 = c.Patrimoine.NumeroPatrimoine2;
                                        controlelog.PatrimoineNumeroPatrimoine3 = c.Patrimoine.NumeroPatrimoine3;
                                        // Empty when the asset has no service of assignment.
                                        controlelog.ServiceAffectation = c.Patrimoine.ServiceDAffectation != null ? c.Patrimoine.ServiceDAffectation.Tiers.Nom : String.Empty;
                                        controlelog.PatrimoineIsElement = c.Patrimoine is ElementDeclaratifPatrimoine;
                                        controlelog.DateDeDernierControle = c.DateDernierControle;
                                        // Only vehicle controls record the counter reading, which
                                        // later reminders compare against.
                                        if (vehicule != null)
                                        {
                                            if (vehicule != null)
                                            {
                                                controlelog.CompteurNotification = vehicule.Compteur;
                                            }
                                        }
                                        controlelog.DateProchainControle = c.DateProchainControle;
                                        controlelog.CompteurProchainControle = c.CompteurProchainControle;
                                        controlelog.Success = true;

                                        // Appended to the working list, so later alerts for the
                                        // same agent and control find it through the Id == 0
                                        // check.
                                        controlesNotifies.Add(controlelog);

                                        #endregion Créer un log de contrôle
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    #region S'il est lié à une fonction / un rôle

                    // An alert with neither a tiers nor a role id produces no entries.
                    if (rtac.RoleTiersId != null)
                    {
                        foreach (var c in contsList)
                        {
                            // Holders who should receive mail for this one control.
                            List<BonsRoleTiers> tiersRoles = new List<BonsRoleTiers>();

                            if (rtac.RoleTiersId.Value == (int)TypeLien.AffectationPoolVehicule)
                            {
                                // For the pool role only vehicles are handled. For each pool list
                                // that contains the vehicle, the first pool-role holder on that
                                // list active at now is taken, so a vehicle in two pools can yield
                                // two holders.
                                if (c.Patrimoine.TypePatrimoine == TypePatrimoine.Vehicule)
                                {
                                    // affectation pool-vehicule (lien avec le service pool du véhicule)
                                    // On récupere la pool sur laquelle est affecté le véhicule
                                    foreach (int poolId in Set<Models.Patrimoine.ListePatrimoineLigne>().AsNoTracking().Where(r => r.PatrimoineId == c.Patrimoine.Id).Select(r => r.ListePatrimoineId).Distinct().ToList())
                                    {
                                        // On recupere le rôle défini pour les bons (Gestionnaire de pool)
                                        var brt = Set<BonsRoleTiers>().Where(r => (int)r.RoleId == (int)TypeLien.AffectationPoolVehicule && r.ListePatrimoineId == poolId &&
                                            // Date de debut requise ET date de fin requise OU date de fin dépassée (ou pas de date de fin)
                                            r.DateDeDebut <= now && (r.DateDeFin == null || r.DateDeFin > now)).FirstOrDefault();

                                        // A pool with no current holder adds nobody.
                                        if (brt != null)
                                            tiersRoles.Add(brt);
                                    }
                                }
                            }
                            else
                            {
                                // Cas général

                                // On recupere le rôle défini pour les bons
                                var brt = c.Patrimoine.BonsRoleTiers.FirstOrDefault(r => (int)r.RoleId == rtac.RoleTiersId.Value &&
                                    // Date de debut requise ET date de fin requise OU date de fin dépassée (ou pas de date de fin)
                                    r.DateDeDebut <= now && (r.DateDeFin == null || r.DateDeFin > now));

                                // General case: the only recipient is the first holder on the
                                // asset's own role list with the alert's role, started on or
                                // before now and not ended by then.
                                if (brt != null)
                                    tiersRoles.Add(brt);
                            }

                            // With no current holder the control is skipped before the exclusion
                            // and date checks.
                            if (tiersRoles.Any())
                            {
                                bool ajouter = false;

                                #region Exclure les contrôles sur des véhicules non opérationnels

                                VehiculeBase vehicule = null;
                                // Same exclusion rules as for an individual observer. An element
                                // is checked through its parent equipment.
                                Models.Patrimoine.Patrimoine patrimoine = c.Patrimoine;
                                patrimoine.ComputedProperties = false;
                                if (patrimoine.TypePatrimoine == TypePatrimoine.Element)
                                {
                                    patrimoine = patrimoine.AffectationCourante?.EquipementParent;
                                }

                                if (patrimoine != null && !patrimoine.Archivage)
                                {
                                    if (!(patrimoine is Models.HOM.PatrimoineArticle) || !((Models.HOM.PatrimoineArticle)patrimoine).Desinvesti)
                                    {
                                        if (!(patrimoine is Models.HOM.PatrimoineArticle) || ((Models.HOM.PatrimoineArticle)patrimoine).Affecte)
                                        {
                                            var affectation = patrimoine.AffectationCourante;
                                            if (affectation != null && affectation.Desinvestissement)
                                            {
                                                // Ne pas envoyer de mail si le patrimoine est déjà désinvesti mais pas archivé (car contrôle encore affecté au service propriétaire)
                                                continue;
                                            }
                                            if (affectation != null && affectation.DateFin != null && affectation.DateFin < now)
                                            {
                                                // Ne pas envoyer de mail si le patrimoine a été desinvesti
                                                continue;
                                            }
                                        }

                                        // This test reads c.Patrimoine, so an element mounted on a
                                        // vehicle gets no counter checks in this branch.
                                        if (c.Patrimoine.TypePatrimoine == TypePatrimoine.Vehicule)
                                        {
                                            vehicule = patrimoine as VehiculeBase;
                                        }
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                else
                                {
                                    continue;
                                }

                                #endregion Exclure les contrôles sur des véhicules non opérationnels

                                #region Réusissir le test de date

                                // Same date and counter rules as for an individual observer, using
                                // this alert's anticipation values.
                                var dateControleOk = false;
                                if (c.DateProchainControle != null)
                                {
                                    DateTime dpc = ((DateTime)c.DateProchainControle).Date;

                                    if (dpc <= today || dpc.AddDays(-rtac.NbJoursAnticipationAlerte) <= today)
                                    {
                                        // Si le contrôle est en retard ou si l'anticipation est ok
                                        dateControleOk = true;
                                    }
                                }

                                if (!dateControleOk && vehicule != null && c.Periodicite1 != null)
                                {
                                    if ((c.Periodicite1.TypePeriodicite == TypePeriodicite.MilleDistance && vehicule.UniteDeCalcul == UniteDeCalcul.Kilomètre) ||
                                        (c.Periodicite1.TypePeriodicite == TypePeriodicite.MilleHeure && vehicule.UniteDeCalcul == UniteDeCalcul.Heure))
                                    {
                                        // Ou si le compteur du véhicule est en retard ou si l'anticipation est ok
                                        int compteur = vehicule.Compteur;
                                        if (c.CompteurProchainControle != null &&
                                            (c.CompteurProchainControle <= compteur ||
                                            c.CompteurProchainControle - rtac.CompteurAnticipationAlerte <= compteur))
                                        {
                                            dateControleOk = true;
                                        }
                                    }
                                }
                                #endregion Réusissir le test de date

                                if (dateControleOk)
                                {
                                    // The ajouter flag is reset for each role holder.
                                    foreach (var tiersRole in tiersRoles)
                                    {
                                        ajouter = false;
                                        // Same address rule as for an individual: the first type 1
                                        // address with a non-empty e-mail.
                                        var adresseMail = tiersRole.Tiers.Adresses.FirstOrDefault(a => a.Adresse.CodeTypeAdresse == 1 && !string.IsNullOrEmpty(a.Adresse.Email)); // 1  ==> CodeTypeAdresse Mail Professionnelle
                                        if (adresseMail == null || (adresseMail != null && string.IsNullOrEmpty(adresseMail.Adresse.Email)))
                                        {
                                            Log.Error($"Envois de mails : Il n'y a aucune adresse mail référencée pour le tiers {(!string.IsNullOrEmpty(tiersRole.Tiers.Prenom) ? tiersRole.Tiers.Prenom + " " : "")}{tiersRole.Tiers.Nom}");
                                        }
                                        else
                                        {
                                            // Same first-notice rule as for an individual, keyed
                                            // on this holder's tiers id. today.Date is the same
                                            // value as today.
                                            if (controlesNotifies.FirstOrDefault(ac => ac.Id > 0 &&
                                                ac.TiersId == tiersRole.Tiers.Id &&
                                                ac.ControleId == c.Id &&
                                                !(ac.DateProchainControle != c.DateProchainControle &&
                                                ac.CompteurProchainControle != c.CompteurProchainControle) &&
                                                ac.DateNotification.Date != today.Date)
                                            == null)
                                            {
                                                ajouter = true;
                                            }
                                            else
                                            {
                                                // Reminder by days for this holder, based on that
                                                // holder's latest matching notice.
                                                if (rtac.NbJoursRappelAlerte != null && rtac.NbJoursRappelAlerte > 0)
                                                {
                                                    var ctl = controlesNotifies.Where(ac => ac.Id > 0 && ac.DateNotification != null && ac.TiersId == tiersRole.Tiers.Id && ac.ControleId == c.Id &&
                                                        !(ac.DateProchainControle != c.DateProchainControle && ac.CompteurProchainControle != c.CompteurProchainControle)
                                                    ).OrderByDescending(x => x.DateNotification).FirstOrDefault();

                                                    if ((today - ((DateTime)ctl.DateNotification).Date).TotalDays >= (double)rtac.NbJoursRappelAlerte)
                                                    {
                                                        ajouter = true;
                                                    }
                                                }
                                                // Reminder by counter for this holder, for vehicle
                                                // assets only.
                                                if (!ajouter && c.Patrimoine.TypePatrimoine == TypePatrimoine.Vehicule && vehicule != null)
                                                {
                                                    if (rtac.CompteurRappelAlerte != null && rtac.CompteurRappelAlerte > 0)
                                                    {
                                                        var ctl = controlesNotifies.Where(x => x.Id > 0 && x.CompteurNotification != null && x.TiersId == tiersRole.Tiers.Id && x.ControleId == c.Id &&
                                                            !(x.DateProchainControle != c.DateProchainControle && x.CompteurProchainControle != c.CompteurProchainControle)
                                                        ).OrderByDescending(x => x.CompteurNotification).FirstOrDefault();

                                                        if ((vehicule.Compteur - (int)ctl.CompteurNotification) >= rtac.CompteurRappelAlerte)
                                                        {
                                                            ajouter = true;
                                                        }
                                                    }
                                                }
                                            }

                                            // The duplicate check also prevents two entries when
                                            // the same tiers holds the role for several pools of
                                            // one vehicle.
                                            if (ajouter && controlesNotifies.FirstOrDefault(ac => ac.Id == 0 &&
                                                ac.TiersId == tiersRole.Tiers.Id &&
                                                ac.ControleId == c.Id)
                                               == null)
                                            {
                                                #region Créer un log de contrôle

                                                // Filled like the individual entry, with the role
                                                // holder as tiers.
                                                var controlelog = Set<RoleTiersAlerteControleLog>().Add(new RoleTiersAlerteControleLog());
                                                controlelog.RoleTiersAlerteControleId = rtac.Id;
                                                controlelog.LibelleModeleControle = rtac.ModeleControle.Libelle;
                                                controlelog.TiersId = tiersRole.Tiers.Id;
                                                controlelog.TiersCompleteText = (!string.IsNullOrEmpty(tiersRole.Tiers.Prenom) ? tiersRole.Tiers.Prenom + " " : "") + tiersRole.Tiers.Nom;
                                                controlelog.ControleId = c.Id;
                                                controlelog.DateNotification = now;
                                                controlelog.Email = adresseMail.Adresse.Email;
                                                controlelog.Observations = !string.IsNullOrEmpty(c.Observations) ? c.Observations : !string.IsNullOrEmpty(c.ModeleControle.Observations) ? c.ModeleControle.Observations : null;
                                                controlelog.PatrimoineCompleteText = c.Patrimoine.CompleteText;
                                                controlelog.PatrimoineNumeroPatrimoine1 = c.Patrimoine.NumeroPatrimoine1;
                                                controlelog.PatrimoineNumeroPatrimoine2 = c.Patrimoine.NumeroPatrimoine2;
                                                controlelog.PatrimoineNumeroPatrimoine3 = c.Patrimoine.NumeroPatrimoine3;
                                                controlelog.ServiceAffectation = c.Patrimoine.ServiceDAffectation != null ? c.Patrimoine.ServiceDAffectation.Tiers.Nom : String.Empty;
                                                controlelog.PatrimoineIsElement = c.Patrimoine is ElementDeclaratifPatrimoine;
                                                controlelog.DateDeDernierControle = c.DateDernierControle;
                                                // Only vehicle controls record the counter reading.
                                                if (vehicule != null)
                                                {
                                                    controlelog.CompteurNotification = vehicule.Compteur;
                                                }
                                                controlelog.DateProchainControle = c.DateProchainControle;
                                                controlelog.CompteurProchainControle = c.CompteurProchainControle;
                                                controlelog.Success = true;

                                                // Visible to the remaining holders and alerts of
                                                // this run through the Id == 0 check.
                                                controlesNotifies.Add(controlelog);

                                                #endregion Créer un log de contrôle
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    #endregion S'il est lié à une fonction / un rôle
                }
            }

            // Copies the list and returns it as a queryable over the same in-memory objects, both
            // saved and new.
            return controlesNotifies.ToList().AsQueryable();
        }
        #endregion Méthodes
        /// <summary>
        /// Appends the table for one model's rows to html. A model with fPersonnaliserMail uses the
        /// columns configured for it in ModelControlColumnMsg, ordered by Ordre, each with its own
        /// label or a default one. Any other model gets the eight default columns, with
        /// observations last. A null model appends nothing, so no mail is sent for it.
        /// </summary>
        void AddAlertesModeleControleObservateur(StringBuilder html, IQueryable<RoleTiersAlerteControleLog> rtacl, ModeleControle modeleControle)
        {
            // Short label placed before the identifier column header, as monAsterCourt + "/" + the
            // identifier text.
            string monAsterCourt = ConfigApplicationService.GetConfigurationApplicationParameter(Models.Configuration.ParametreConfigApplication.LibelleMonAsterCourt).TextValue;


            if (modeleControle != null)
            {
                if (modeleControle.fPersonnaliserMail)
                {
                    // The array size follows the configured rows, so column order and count come
                    // entirely from the configuration.
                    var modelControleColumnMsg = Set<ModelControlColumnMsg>().AsNoTracking().Where(mccm => mccm.ModeleControleId == modeleControle.Id).OrderBy(mccm => mccm.Ordre).ToArray();
                    Column<RoleTiersAlerteControleLog>[] tabcols = new Column<RoleTiersAlerteControleLog>[modelControleColumnMsg.Count()];

                    for (int i = 0; i < modelControleColumnMsg.Count(); i++)
                    {
                        // Each known column id maps to one field of the entry. A column label left
                        // empty falls back to the default text for that field.
                        switch (modelControleColumnMsg[i].ColumnId)
                        {
                            case eModelControlColumnId.ControlMetterStatus:
                                tabcols[i] = new Column<RoleTiersAlerteControleLog>(!string.IsNullOrEmpty(modelControleColumnMsg[i].ColumnLabel) ? modelControleColumnMsg[i].ColumnLabel : Strings.CompteurActuel, c => c.CompteurNotification);
                                break;

                            case eModelControlColumnId.ControlMetterNextControl:
                                tabcols[i] = new Column<RoleTiersAlerteControleLog>(!string.IsNullOrEmpty(modelControleColumnMsg[i].ColumnLabel) ? modelControleColumnMsg[i].ColumnLabel : Strings.CompteurProchainControle, c => c.CompteurProchainControle);
                                break;

                            case eModelControlColumnId.ControlMetterDateLastControl:
                                // Dates use the current culture's short date pattern as their
                                // format string.
                                tabcols[i] = new Column<RoleTiersAlerteControleLog>(!string.IsNullOrEmpty(modelControleColumnMsg[i].ColumnLabel) ? modelControleColumnMsg[i].ColumnLabel : Strings.DateDuDernierControle, c => c.DateDeDernierControle, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                                break;

                            case eModelControlColumnId.ControlMetterDateNextControl:
                                tabcols[i] = new Column<RoleTiersAlerteControleLog>(!string.IsNullOrEmpty(modelControleColumnMsg[i].ColumnLabel) ? modelControleColumnMsg[i].ColumnLabel : Strings.DateProchainControle, c => c.DateProchainControle, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                                break;

                            case eModelControlColumnId.ControlMetterIdentifiant:
                                // Elements show their third asset number, and other assets their
                                // first.
                                tabcols[i] = new Column<RoleTiersAlerteControleLog>(!string.IsNullOrEmpty(modelControleColumnMsg[i].ColumnLabel) ? modelControleColumnMsg[i].ColumnLabel : monAsterCourt + "/" + Strings.Identifiant, c => (c.PatrimoineIsElement ? c.PatrimoineNumeroPatrimoine3 : c.PatrimoineNumeroPatrimoine1));
                                break;

                            case eModelControlColumnId.ControlMetterEquipement:
                                tabcols[i] = new Column<RoleTiersAlerteControleLog>(!string.IsNullOrEmpty(modelControleColumnMsg[i].ColumnLabel) ? modelControleColumnMsg[i].ColumnLabel : Strings.Equipement, c => c.PatrimoineCompleteText);
                                break;

                            case eModelControlColumnId.ControlMetterLabelControle:
                                tabcols[i] = new Column<RoleTiersAlerteControleLog>(!string.IsNullOrEmpty(modelControleColumnMsg[i].ColumnLabel) ? modelControleColumnMsg[i].ColumnLabel : Strings.LibelleDuControle, c => c.LibelleModeleControle);
                                break;

                            case eModelControlColumnId.ControlMetterMemo:
                                // The Observations marker makes this the observations column. It
                                // gets the two-row layout only when it is ordered last.
                                tabcols[i] = new Column<RoleTiersAlerteControleLog>(!string.IsNullOrEmpty(modelControleColumnMsg[i].ColumnLabel) ? modelControleColumnMsg[i].ColumnLabel : Strings.Observations, c => c.Observations, (string)null, Strings.Observations);
                                break;

                            case eModelControlColumnId.ControlMetterRegistrationPlate:
                                tabcols[i] = new Column<RoleTiersAlerteControleLog>(!string.IsNullOrEmpty(modelControleColumnMsg[i].ColumnLabel) ? modelControleColumnMsg[i].ColumnLabel : Strings.Immatriculation, c => c.PatrimoineNumeroPatrimoine2);
                                break;

                            case eModelControlColumnId.ControlMetterServiceAffectation:
                                tabcols[i] = new Column<RoleTiersAlerteControleLog>(!string.IsNullOrEmpty(modelControleColumnMsg[i].ColumnLabel) ? modelControleColumnMsg[i].ColumnLabel : Strings.ServiceAffectation, c => c.ServiceAffectation);
                                break;
                        }
                    }

                    // The "controles" class links the table to the .controles rules in BuildBody's
                    // style block.
                    this.AppendHtml(html, rtacl, "controles", Strings.Controles, true,
                        tabcols
                    );
                }
                else
                {
                    // Default layout: with observations last, each record with observations takes
                    // two table rows.
                    this.AppendHtml(html, rtacl, "controles", Strings.Controles, false,
                        new Column<RoleTiersAlerteControleLog>(Strings.LibelleDuControle, c => c.LibelleModeleControle),
                        new Column<RoleTiersAlerteControleLog>(Strings.Equipement, c => c.PatrimoineCompleteText),
                        new Column<RoleTiersAlerteControleLog>(monAsterCourt + "/" + Strings.Identifiant, c => (c.PatrimoineIsElement ? c.PatrimoineNumeroPatrimoine3 : c.PatrimoineNumeroPatrimoine1)),
                        new Column<RoleTiersAlerteControleLog>(Strings.DateDuDernierControle, c => c.DateDeDernierControle, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern),
                        new Column<RoleTiersAlerteControleLog>(Strings.DateProchainControle, c => c.DateProchainControle, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern),
                        new Column<RoleTiersAlerteControleLog>(Strings.CompteurActuel, c => c.CompteurNotification),
                        new Column<RoleTiersAlerteControleLog>(Strings.CompteurProchainControle, c => c.CompteurProchainControle),
                        new Column<RoleTiersAlerteControleLog>(Strings.Observations, c => c.Observations, (string)null, Strings.Observations)
                    );
                }
            }
        }
    }
}
