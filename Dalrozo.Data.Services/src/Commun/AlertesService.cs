/*
 * Builds and sends the periodic alert e-mails, one HTML digest per user who has opted in.
 * SendMails reads the SMTP or InterfaceeDalrozoV6 settings, picks the sender and the recipients,
 * and calls BuildBody for each recipient. BuildBody runs a fixed sequence of Add* methods, each of
 * which queries one injected alert service for that user. Each Add* method hands the rows and a
 * list of Column<T> descriptors to AppendHtml, which writes one HTML table into a shared
 * StringBuilder. An empty builder at the end means the user has no alerts, and then no mail goes
 * out.
 */
using Dalrozo.Utils;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Net;
using System.Net.Mail;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.ParcAuto;
using MarcheExercice = Dalrozo.Data.Models.Achats.MarcheExercice;
using Dalrozo.Data.Models.Baux;
using Dalrozo.Data.Models.Contrats;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Services;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.Services.Ressources;
using Dalrozo.Data.Services.Magasins;
using Dalrozo.Data.Services.Contrats;
using Dalrozo.Data.Services.Interfaces.DalrozoV6;
using static Dalrozo.Data.Services.Magasins.AlertesStocksMiniService;
using Alerte = Dalrozo.Data.Services.Magasins.AlertesStocksMiniService.Alerte;
using Dalrozo.Data.Services.Achats;

namespace Dalrozo.Data.Services.Commun
{
    /// <summary>
    /// Adds nothing of its own to the database. It reads through Context and Set&lt;T&gt; from
    /// Service, and each alert family comes from its own injected service.
    /// </summary>
    public class AlertesService : Service, IAlertesService
    {
        /// <summary>
        /// Only stores the dependencies. No configuration is read and no query runs until SendMails
        /// is called.
        /// </summary>
        public AlertesService(IDbContext dbContext,
            IConfigurationApplicationService configApplicationService,
            IAlertesControlesService alertesControlesService,
            IAlertesPermisFormationsService alertesPermisFormationsService,
            IAlertesStocksMiniService alertesStocksMiniService,
            IAlertesPersonnellesService alertesPersonnellesService,
            IAlertesLotsService alertesLotsService,
            IAlertesContratsService alertesContratsService,
            IAlertesContratsLocationService alertesContratsLocationService,
            IAlertesMarchesService alertesMarchesService,
            Interfaces.DalrozoV6.IInterfaceeDalrozoV6Service interfaceeDalrozoV6Service) : base(dbContext)
        {
            ConfigApplicationService = configApplicationService;
            AlertesControlesService = alertesControlesService;
            AlertesPermisFormationsService = alertesPermisFormationsService;
            AlertesStocksMiniService = alertesStocksMiniService;
            AlertesPersonnellesService = alertesPersonnellesService;
            AlertesLotsService = alertesLotsService;
            AlertesContratsService = alertesContratsService;
            AlertesContratsLocationService = alertesContratsLocationService;
            AlertesMarchesService = alertesMarchesService;
            InterfaceeDalrozoV6Service = interfaceeDalrozoV6Service;
        }

        private IConfigurationApplicationService ConfigApplicationService { get; set; }

        private IAlertesControlesService AlertesControlesService { get; set; }

        private IAlertesPermisFormationsService AlertesPermisFormationsService { get; set; }

        private IAlertesStocksMiniService AlertesStocksMiniService { get; set; }

        private IAlertesPersonnellesService AlertesPersonnellesService { get; set; }
        private IAlertesLotsService AlertesLotsService { get; set; }

        private IAlertesContratsService AlertesContratsService { get; set; }

        private IAlertesContratsLocationService AlertesContratsLocationService { get; set; }

        private IAlertesMarchesService AlertesMarchesService { get; set; }

        private IInterfaceeDalrozoV6Service InterfaceeDalrozoV6Service { get; set; }

        /// <summary>
        /// Builds one HTML alert digest per opted-in user and sends it, by SMTP or through
        /// InterfaceeDalrozoV6Service when NotificationsEmailViaInterfaceeV6 is true. Users with a
        /// blank e-mail, or with no alerts at all, get nothing.
        /// </summary>
        public async Task SendMails()
        {
            // Keeps the caller's setting so the finally block can restore it. This pass only
            // reads, so change detection in Entity Framework is switched off for its duration.
            bool autoDetectChangesEnabled = Context.AutoDetectChangesEnabled;
            Context.AutoDetectChangesEnabled = false;
            try
            {
                // Nothing at all is sent unless SMTP is usable or the V6 interface is enabled.
                // SMTP counts as usable when the server text is non-blank and the port has a
                // value. With neither, the method returns after the finally block.
                if ((!String.IsNullOrWhiteSpace(ConfigApplicationService.GetConfigurationApplicationParameter(ParametreConfigApplication.SmtpServeur).TextValue)
                    && ConfigApplicationService.GetConfigurationApplicationParameter(ParametreConfigApplication.SmtpPort).IntValue != null)
                    || ConfigApplicationService.GetValue<bool>(ParametreConfigApplication.NotificationsEmailViaInterfaceeV6))
                {
                    // The recipients are the users with a per-user ConfigurationUtilisateur row
                    // for NotificationsEmailViaDalrozo whose BoolValue is true. Users without that
                    // row are left out. They are read before the loop, whose alert queries need the
                    // connection (PostgreSQL runs one command at a time).
                    IEnumerable<Utilisateur> utilisateurs = Set<Utilisateur>()
                        .Join(Set<ConfigurationUtilisateur>().Where(c => c.CodeParametre == (int)ParametreConfigApplication.NotificationsEmailViaDalrozo && c.BoolValue == true),
                            u => u.Id, cu => cu.CodeUtilisateur, (u, cu) => u).ToList();

                    // The V6 flag decides the channel even when SMTP is also configured. SMTP is
                    // used only when the flag is false, and the outer check then guarantees that
                    // server and port are set.
                    if (!ConfigApplicationService.GetValue<bool>(ParametreConfigApplication.NotificationsEmailViaInterfaceeV6))
                    {
                        // Server and port are read again through GetValue, although the guard
                        // above checked them through GetConfigurationApplicationParameter.
                        SmtpClient smtpClient = new SmtpClient(ConfigApplicationService.GetValue<string>(ParametreConfigApplication.SmtpServeur), ConfigApplicationService.GetValue<int>(ParametreConfigApplication.SmtpPort));

                        smtpClient.EnableSsl = ConfigApplicationService.GetValue<bool>(ParametreConfigApplication.Ssl);
                        // SmtpClient.Timeout is in milliseconds, so each synchronous Send may
                        // block for up to 10 seconds before it throws.
                        smtpClient.Timeout = 10000;

                        // Authentication is configured only when a user name is present. A blank
                        // or whitespace user name leaves the client with its default credential
                        // settings.
                        string smtpUsername = ConfigApplicationService.GetValue<string>(ParametreConfigApplication.SmtpNomUtilisateur);
                        if (!String.IsNullOrWhiteSpace(smtpUsername))
                        {
                            NetworkCredential credentials = new NetworkCredential()
                            {
                                UserName = smtpUsername.Trim()
                            };

                            // The password is stored encrypted and decrypted with DalrozoEncrypter
                            // just before use. An empty stored value leaves Password unset, so
                            // only the trimmed user name is sent.
                            string smtpPwd = ConfigApplicationService.GetValue<string>(ParametreConfigApplication.SmtpMotDePasse);
                            if (!String.IsNullOrEmpty(smtpPwd))
                            {
                                DalrozoEncrypter decrypter = new DalrozoEncrypter();
                                string decryptedPwd = decrypter.Decrypt(smtpPwd);
                                credentials.Password = decryptedPwd;
                            }

                            // Set before Credentials because the UseDefaultCredentials setter
                            // replaces the Credentials value. Reversing the two lines would
                            // discard the credentials built above.
                            smtpClient.UseDefaultCredentials = false;
                            smtpClient.Credentials = credentials;
                        }

                        // Default sender. It is replaced only when SenderEmailActif is true and
                        // SenderEmail is non-empty. In that case SenderName is taken as it is,
                        // even when empty, unlike the V6 branch, which falls back to the default
                        // name separately.
                        var fromAddress = new MailAddress("noreply-dalrozo@notifications.example", "Dalrozo");
                        if (ConfigApplicationService.GetConfigurationApplicationParameter(ParametreConfigApplication.SenderEmailActif).BoolValue.Value)
                        {
                            string senderEmail = ConfigApplicationService.GetConfigurationApplicationParameter(ParametreConfigApplication.SenderEmail).TextValue;
                            string senderName = ConfigApplicationService.GetConfigurationApplicationParameter(ParametreConfigApplication.SenderName).TextValue;
                            if (!String.IsNullOrEmpty(senderEmail))
                            {
                                fromAddress = new MailAddress(senderEmail, senderName);
                            }
                        }

                        // Users are handled one after another, and each BuildBody call runs all
                        // the alert queries for that user. An exception from BuildBody or Send
                        // leaves the loop and the method, so later users get no mail in that run.
                        foreach (Utilisateur utilisateur in utilisateurs)
                        {
                            // Users without a usable address are skipped before any alert query
                            // runs for them.
                            if (!String.IsNullOrWhiteSpace(utilisateur.Email))
                            {
                                string body = BuildBody(utilisateur.Id);
                                // An empty body means every alert section was empty for this user,
                                // so no message is created.
                                if (!String.IsNullOrEmpty(body))
                                {
                                    // The address is passed here as stored. The V6 branch trims it
                                    // first.
                                    MailMessage message = new MailMessage(fromAddress, new MailAddress(utilisateur.Email));
                                    message.Subject = "Dalrozo - " + Dalrozo.Data.Strings.Alertes;
                                    message.IsBodyHtml = true;
                                    message.Body = body;

                                    // Synchronous send inside an async method. Mails go out in
                                    // order, and each one blocks the caller until it is delivered
                                    // or the timeout is reached.
                                    smtpClient.Send(message);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Defaults for the V6 channel. Here sender address and name are overridden
                        // independently: an empty configured name keeps the default name, and an
                        // empty configured address keeps the default address.
                        string senderEmail = "noreply-dalrozo@notifications.example";
                        string senderName = "Dalrozo";
                        if (ConfigApplicationService.GetConfigurationApplicationParameter(ParametreConfigApplication.SenderEmailActif).BoolValue.Value)
                        {
                            string email = ConfigApplicationService.GetConfigurationApplicationParameter(ParametreConfigApplication.SenderEmail).TextValue;
                            string nom = ConfigApplicationService.GetConfigurationApplicationParameter(ParametreConfigApplication.SenderName).TextValue;
                            if (!String.IsNullOrEmpty(email))
                            {
                                senderEmail = email;
                            }
                            if (!String.IsNullOrEmpty(nom))
                            {
                                senderName = nom;
                            }
                        }

                        // Same recipient and body rules as the SMTP loop.
                        foreach (Utilisateur utilisateur in utilisateurs)
                        {
                            if (!String.IsNullOrWhiteSpace(utilisateur.Email))
                            {
                                string body = BuildBody(utilisateur.Id);
                                if (!String.IsNullOrEmpty(body))
                                {
                                    string subject = "Dalrozo - " + Dalrozo.Data.Strings.Alertes;
                                    // Each call is awaited before the next user is processed, so
                                    // sends never overlap. The address is trimmed before sending.
                                    await InterfaceeDalrozoV6Service.EnvoyerEMailAsync(subject, body, senderEmail, senderName, utilisateur.Email.Trim(), null, null, null, true, null);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit path, including a thrown send or query failure, so the shared
                // context gets back its original change-detection setting.
                Context.AutoDetectChangesEnabled = autoDetectChangesEnabled;
            }
        }

        /// <summary>
        /// The order of the Add* calls is the order of the tables in the mail. Each call appends a
        /// table only when its service returned at least one row, so an unchanged builder means
        /// this user has no alerts of any kind.
        /// </summary>
        private string BuildBody(int userId)
        {
            var builder = new StringBuilder();
            string result = String.Empty;

            AddAlertesPersonnelles(builder, userId);
            AddControles(builder, userId);
            AddControlesVehicule(builder, userId);
            AddControlesHOM(builder, userId);
            AddPermis(builder, userId);
            AddFormations(builder, userId);
            AddStocksMini(builder, userId);
            AddLots(builder, userId);
            AddContrats(builder, userId);
            AddContratsLocation(builder, userId);
            AddMarches(builder, userId);

            // With no section appended, the result stays String.Empty, which both send loops read
            // as "do not send".
            if (builder.Length > 0)
            {
                // Doubled braces in the style block are literal braces for String.Format. {0} is
                // the HTML-encoded introduction, with line breaks turned into <br />, and {1} is
                // the appended tables. Each CSS class matches the classes argument one Add* method
                // passes to AppendHtml, for example .stocksMini for the stock table.
                result = String.Format(@"<!DOCTYPE html><html><head><style type='text/css'>body {{ font-family: Calibri, Candara, Segoe, 'Segoe UI', Optima, Arial, sans-serif; font-size: 11pt; }} table {{ border-collapse: collapse; }} table caption, table td, table th {{ padding: 2pt; }} table caption {{ font-style:italic; }} table th {{ color: white; }} .controles caption, .controles td, .controles th {{ border:solid #9CC2E5 1.0pt; }} .controles caption {{ background:#EAEDEF; }} .controles th {{ background:#5B9BD5; }} .controles td {{ background:#DEEAF6; }} .permis caption, .permis td, .permis th {{ border:solid #8FD85B 1.0pt; }} .permis caption {{ background:#F1FFE8; }} .permis th {{ background:#70AD47; }} .permis td {{ background:#E2EFD9; }} .formation caption, .formation td, .formation th {{ border:solid #8FD85B 1.0pt; }} .formation caption {{ background:#F1FFE8; }} .formation th {{ background:#70AD47; }} .formation td {{ background:#E2EFD9; }} .stocksMini caption, .stocksMini td, .stocksMini th {{ border:solid #F4B083 1.0pt; }} .stocksMini caption {{ background:#F9ECE3; }} .stocksMini th {{ background:#ED7D31; }} .stocksMini td {{ background:#FBE4D5; }} .personnelles caption, .personnelles td, .personnelles th {{ border:solid #B7B7B7 1.0pt; }} .personnelles caption {{ background:#F2F2F2; }} .personnelles th {{ background:#606060; }} .personnelles td {{ background:#E2E2E2; }} .lots caption, .lots td, .lots th {{ border:solid #B6B1BC 1.0pt; }} .lots caption {{ background:#EBE6F2; }} .lots th {{ background:#8064A2; }} .lots td {{ background:#DFD8E8; }} .contrats caption, .contrats td, .contrats th {{ border:solid #55C4E0 1.0pt; }} .contrats caption {{ background:#E8FAFF; }} .contrats th {{ background:#4BACC6; }} .contrats td {{ background:#D2EAF1; }} .contratsLocation caption, .contratsLocation td, .contratsLocation th {{ border:solid #F4B083 1.0pt; }} .contratsLocation caption {{ background:#fbe1d0; }} .contratsLocation th {{ background:#b38600; }} .contratsLocation td {{ background:#ffecb3; }} .marches caption, .marches td, .marches th {{ border:solid #FFE28E 1.0pt; }} .marches caption {{ background:#FFF8E8; }} .marches th {{ background:#FFC000; }} .marches td {{ background:#FFF2CC; }} </style></head><body>{0}{1}</body></html>",
                    WebUtility.HtmlEncode(Dalrozo.Data.Strings.VeuillezTrouverCiDessousLesDifferentesAlertes).Replace(Environment.NewLine, "<br />"),
                    builder);
            }

            return result;
        }

        /// <summary>
        /// Appends one table and returns whether it did so. It returns false and writes nothing
        /// when alertes is null or yields no rows. AddMarches uses that result to decide which of
        /// its two tables gets the caption.
        /// </summary>
        private bool AppendHtml<T>(StringBuilder stringBuilder, IEnumerable<T> alertes, string classes, string caption, params Column<T>[] columns)
        {
            if (alertes == null)
            {
                return false;
            }

            // Body rows are built first and the header afterwards, so the sequence is enumerated
            // only once. A deferred query passed in is executed here.
            StringBuilder lines = new StringBuilder();
            StringBuilder cells = new StringBuilder();
            foreach (T alerte in alertes)
            {
                // One cell buffer is reused for every row and cleared at the start of each row.
                cells.Clear();

                foreach (var column in columns)
                {
                    Object value = column.Value(alerte);
                    // A null value gives an empty cell. Otherwise the value is formatted with the
                    // current culture, using the column's format specifier when there is one. With
                    // "0.##", 12.5 gives "12.5" and 3 gives "3". With ShortDatePattern, a date
                    // gives only its short date.
                    string text = value == null ? String.Empty : String.IsNullOrEmpty(column.Format) ? String.Format("{0}", value) : String.Format("{0:" + column.Format + "}", value);
                    // The cell text is HTML-encoded, so values with <, > or & show as text and do
                    // not break the markup. A cell gets a class attribute only when its column
                    // defines Classes.
                    cells.AppendFormat("<td{0}>{1}</td>",
                        String.IsNullOrEmpty(column.Classes) ? String.Empty : String.Format(" class='{0}'", column.Classes),
                        WebUtility.HtmlEncode(text));
                }

                lines.AppendFormat("<tr>{0}</tr>", cells);
            }

            // No rows means no table, not even a header. An empty alert family therefore leaves no
            // trace in the mail.
            if (lines.Length == 0)
            {
                return false;
            }

            StringBuilder headerCells = new StringBuilder();
            foreach (var column in columns)
            {
                // Header texts are HTML-encoded in the same way as the cells.
                headerCells.AppendFormat("<th>{0}</th>", WebUtility.HtmlEncode(column.Header));
            }

            // Produces <br /><table
            // class='x'><caption>c</caption><tr><th>…</th></tr><tr><td>…</td></tr></table><br />.
            // The caption element is omitted when caption is null or empty, and the class
            // attribute is omitted when classes is empty.
            stringBuilder.AppendFormat("<br /><table{0}>{1}<tr>{2}</tr>{3}</table><br />",
                String.IsNullOrEmpty(classes) ? String.Empty : String.Format(" class='{0}'", classes),
                String.IsNullOrEmpty(caption) ? String.Empty : String.Format("<caption>{0}</caption>", WebUtility.HtmlEncode(caption)),
                headerCells,
                lines);

            return true;
        }

        private void AddControles(StringBuilder html, int userId)
        {
            // The configured label for the equipment number becomes part of the identifier column
            // header, for example "label/Identifiant".
            string libelleIdentifiant = ConfigApplicationService.GetValue<string>(ParametreConfigApplication.NumeroParcMateriel);

            // Sorted by next check date first, then by equipment name, its two numbers and the
            // check label, so that checks due on the same day are grouped by equipment.
            AppendHtml
            (
                html,
                AlertesControlesService.GetControles(TypePatrimoine.Materiel, userId)
                .OrderBy(c => c.DateProchainControle)
                .ThenBy(c => c.Patrimoine.LibelleComplet)
                .ThenBy(c => c.Patrimoine.NumeroPatrimoine1)
                .ThenBy(c => c.Patrimoine.NumeroPatrimoine3)
                .ThenBy(c => c.ModeleControle.Libelle),
                "controles",
                Strings.Controles,
                new Column<Controle>(Strings.LibelleDuControle, c => c.ModeleControle.Libelle),
                new Column<Controle>(Strings.Equipement, c => c.Patrimoine.CompleteText),
                new Column<Controle>(libelleIdentifiant + "/" + Strings.Identifiant, c => c.Patrimoine is ElementDeclaratifPatrimoine ? c.Patrimoine.NumeroPatrimoine3 : c.Patrimoine.NumeroPatrimoine1),
                new Column<Controle>(Strings.DateDeProchainControle, c => c.DateProchainControle, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)
            );
        }

        /// <summary>
        /// Vehicle checks can be due by date or by odometer reading. For that reason the sort adds
        /// CompteurProchainControle right after the date, and the table shows both the target
        /// reading and the last known one.
        /// </summary>
        private void AddControlesVehicule(StringBuilder html, int userId)
        {
            string libelleIdentifiant = ConfigApplicationService.GetValue<string>(ParametreConfigApplication.NumeroParc);
            
            AppendHtml
            (
                html,
                AlertesControlesService.GetControles(TypePatrimoine.Vehicule, userId)
                .OrderBy(c => c.DateProchainControle)
                .ThenBy(c => c.CompteurProchainControle)
                .ThenBy(c => c.Patrimoine.LibelleComplet)
                .ThenBy(c => c.Patrimoine.NumeroPatrimoine1)
                .ThenBy(c => c.Patrimoine.NumeroPatrimoine3)
                .ThenBy(c => c.ModeleControle.Libelle),
                "controles",
                Strings.ControlesDesVehicules,
                new Column<Controle>(Strings.LibelleDuControle, c => c.ModeleControle.Libelle),
                new Column<Controle>(Strings.Vehicule, c => c.Patrimoine.CompleteText),
                new Column<Controle>(libelleIdentifiant, c => c.Patrimoine.NumeroPatrimoine1),
                new Column<Controle>(Strings.Immatriculation, c => c.Patrimoine.NumeroPatrimoine2),
                new Column<Controle>(Strings.DateDeProchainControle, c => c.DateProchainControle, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern),
                new Column<Controle>(Strings.CompteurPourLeProchainControle, c => c.CompteurProchainControle),
                new Column<Controle>(Strings.DernierCompteurConnu, c => ((Vehicule) c.Patrimoine).Compteur)
            );
        }

        /// <summary>
        /// No sorting is applied here, so HOM checks appear in the order the service returns them.
        /// </summary>
        private void AddControlesHOM(StringBuilder html, int userId)
        {
            AppendHtml
            (
                html,
                AlertesControlesService.GetControles(TypePatrimoine.HOM, userId),
                "controles",
                Strings.ControlesHOM,
                new Column<Controle>(Strings.LibelleDuControle, c => c.ModeleControle.Libelle),
                new Column<Controle>(Strings.Equipement, c => c.Patrimoine.CompleteText),
                new Column<Controle>(Strings.NumeroDInventaire, c => c.Patrimoine.NumeroPatrimoine1),
                new Column<Controle>(Strings.NumeroDeSerie, c => c.Patrimoine.NumeroPatrimoine2),
                new Column<Controle>(Strings.DateDeProchainControle, c => c.DateProchainControle, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)
            );
        }

        /// <summary>
        /// Shared table for one category family. The expiry date comes from the delegate, because
        /// each family computes its end of validity through its own service method. Only the rows
        /// come from GetAlertesPermis.
        /// </summary>
        private void AddPermisFormations(StringBuilder html, int userId, string caption, Func<TiersCategorieCaracteristique, DateTime?> getDateDeFinDeValidite)
        {
            AppendHtml
            (
                html,
                AlertesPermisFormationsService.GetAlertesPermis(userId),
                "permis",
                caption,
                new Column<TiersCategorieCaracteristique>(Strings.Nom, tcc => tcc.Tiers.Nom),
                new Column<TiersCategorieCaracteristique>(Strings.Prenom, tcc => tcc.Tiers.Prenom),
                new Column<TiersCategorieCaracteristique>(Strings.Service, tcc => tcc.Tiers.AffectationCourante?.TiersPere?.Nom),
                new Column<TiersCategorieCaracteristique>(Strings.Categorie, tcc => tcc.CategorieCaracteristique.Libelle),
                new Column<TiersCategorieCaracteristique>(Strings.ValideJusquAu, tcc => (object) getDateDeFinDeValidite(tcc), System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)
            );
        }

        /// <summary>
        /// Same columns as AddPermisFormations. The rows come from GetAlertesFormations and the
        /// table uses the "formation" style class.
        /// </summary>
        private void AddFormations(StringBuilder html, int userId, string caption, Func<TiersCategorieCaracteristique, DateTime?> getDateDeFinDeValidite)
        {
            AppendHtml
            (
                html,
                AlertesPermisFormationsService.GetAlertesFormations(userId),
                "formation",
                caption,
                new Column<TiersCategorieCaracteristique>(Strings.Nom, tcc => tcc.Tiers.Nom),
                new Column<TiersCategorieCaracteristique>(Strings.Prenom, tcc => tcc.Tiers.Prenom),
                new Column<TiersCategorieCaracteristique>(Strings.Service, tcc => tcc.Tiers.AffectationCourante?.TiersPere?.Nom),
                new Column<TiersCategorieCaracteristique>(Strings.Categorie, tcc => tcc.CategorieCaracteristique.Libelle),
                new Column<TiersCategorieCaracteristique>(Strings.ValideJusquAu, tcc => (object) getDateDeFinDeValidite(tcc), System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)
            );
        }

        private void AddPermis(StringBuilder html, int userId)
        {
            // Passes the service method as the delegate, so each row's date is computed by
            // GetDateDeFinDeValiditePermis.
            AddPermisFormations(html, userId, Strings.Permis, AlertesPermisFormationsService.GetDateDeFinDeValiditePermis);
        }

        /// <summary>
        /// Shares the name AddFormations with the four-argument overload above. This one only
        /// supplies the caption and the formation expiry-date method.
        /// </summary>
        private void AddFormations(StringBuilder html, int userId)
        {
            AddFormations(html, userId, Strings.FormationsHabilitations, AlertesPermisFormationsService.GetDateDeFinDeValiditeFormation);
        }

        /// <summary>
        /// Rows are the stock-minimum alert records from AlertesStocksMiniService, not entities.
        /// </summary>
        private void AddStocksMini(StringBuilder html, int userId)
        {
            AppendHtml
            (
                html,
                AlertesStocksMiniService.GetAlertes(userId),
                "stocksMini",
                Strings.StocksMini,
                new Column<Alerte>(Strings.Article, a => a.ArticleNumero),
                new Column<Alerte>(Strings.Designation, a => a.ArticleDesignationComplet),
                new Column<Alerte>(Strings.Magasin, a => a.MagasinLibelle),
                new Column<Alerte>(Strings.Localisation, a => a.MagasinLocalisation),
                new Column<Alerte>(Strings.QuantiteEnStock, a => a.QuantiteEnStock, "0.##"),
                new Column<Alerte>(Strings.StockMini, a => a.StockMini, "0.##"),
                new Column<Alerte>(Strings.QuantiteEnCommande, a => a.QteRestantALivrer, "0.##")
            );
        }

        /// <summary>
        /// Listed first in every mail, because BuildBody calls it before all the other sections.
        /// </summary>
        private void AddAlertesPersonnelles(StringBuilder html, int userId)
        {
            AppendHtml
            (
                html,
                AlertesPersonnellesService.GetAlertes(userId),
                "personnelles",
                Strings.Personnelles,
                new Column<Models.Configuration.AlertePersonnelle>(Strings.Libelle, a => a.Libelle),
                new Column<Models.Configuration.AlertePersonnelle>(Strings.Periodicite, a => a.Periodicite),
                new Column<Models.Configuration.AlertePersonnelle>(Strings.DateDeDernierControle, a => a.DateDernierControle, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern),
                new Column<Models.Configuration.AlertePersonnelle>(Strings.DateDeProchainControle, a => a.DateProchainControle, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)
            );
        }

        /// <summary>
        /// Article number, designation and store are reached through ArticleMagasin, so each lot is
        /// expected to be linked to an article in a store.
        /// </summary>
        private void AddLots(StringBuilder html, int userId)
        {
            AppendHtml
            (
                html,
                AlertesLotsService.GetAlertes(userId),
                "lots",
                Strings.LotsPerissables,
                new Column<ArticleLot>(Dalrozo.Data.Strings.NoDeLot, a => a.Numero),
                new Column<ArticleLot>(Dalrozo.Data.Strings.NoArticle, a => a.ArticleMagasin.Article.Numero),
                new Column<ArticleLot>(Dalrozo.Data.Strings.DesignationDeLArticle, a => a.ArticleMagasin.Article.DesignationComplet),
                new Column<ArticleLot>(Dalrozo.Data.Strings.Magasin, a => a.ArticleMagasin.Magasin.Libelle),
                new Column<ArticleLot>(Dalrozo.Data.Strings.DateDePeremptionDuLot, a => a.DatePeremption, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)
            );
        }

        /// <summary>
        /// Nature and managing service are read with ?., so contracts missing either one still
        /// appear, with an empty cell.
        /// </summary>
        private void AddContrats(StringBuilder html, int userId)
        {
            AppendHtml
            (
                html,
                AlertesContratsService.GetAlertes(userId),
                "contrats",
                Strings.ContratsDEntretien,
                new Column<Contrat>(Strings.NumeroDeContrat, c => c.Numero),
                new Column<Contrat>(Strings.NatureDeContrat, c => c.Nature?.Libelle),
                new Column<Contrat>(Strings.Objet, c => c.Objet),
                new Column<Contrat>(Strings.ServiceGestionnaire, c => c.ServiceGestionnaire?.Nom),
                new Column<Contrat>(Strings.DateDeFinDeContrat, c => c.DateFinContrat, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern),
                new Column<Contrat>(Strings.DateDeRenouvellement, c => c.DateRenouvellementContrat, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern),
                new Column<Contrat>(Strings.DelaiDeDenonciationEnMois, c => c.DelaiDenonciation)
            );
        }

        /// <summary>
        /// The duration columns join a number and its unit label. For example, a DureeBail of 3
        /// with a unit whose label is "ans" gives "3 ans". A null number leaves only the label
        /// after the space.
        /// </summary>
        private void AddContratsLocation(StringBuilder html, int userId)
        {
            AppendHtml
            (
                html,
                AlertesContratsLocationService.GetAlertes(userId),
                "contratsLocation",
                Strings.ContratsDeLocation,
                new Column<Bail>(Strings.NumeroDeContrat, b => b.Numero),
                new Column<Bail>(Strings.GestionnaireDuContrat, b => b.Gestionnaire?.ToString()),
                new Column<Bail>(Strings.Objet, b => b.Objet),
                new Column<Bail>(Strings.DateDeDebutDuContrat, b => b.DateDebutBail, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern),
                new Column<Bail>(Strings.DateDeFinDeContrat, b => b.DateFinBail, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern),
                new Column<Bail>(Strings.DureeDuContrat, b => $"{b.DureeBail} {b.TypeDureeBail.ToLabel()}"),
                new Column<Bail>(Strings.DureeDuPreavis, b => $"{b.DureePreavis} {b.TypeDureePreavis.ToLabel()}"),
                new Column<Bail>(Strings.PeriodiciteDuRenouvellement, b => b.PeriodeRenouvellement == null ? null : $"{b.PeriodeRenouvellement} {b.TypePeriodeRenouvellement.ToLabel()}")
            );
        }

        /// <summary>
        /// Market alerts can produce two tables: whole markets, then market exercises. Both share
        /// the "marches" style and a single caption.
        /// </summary>
        private void AddMarches(StringBuilder html, int userId)
        {
            bool notEmpty = AppendHtml
            (
                html,
                AlertesMarchesService.GetAlertes(userId),
                "marches",
                Strings.Marches,
                new Column<Marche>(Dalrozo.Data.Strings.Fournisseur, m => m.Fournisseur?.ToString()),
                new Column<Marche>(Dalrozo.Data.Strings.NumeroDeMarche, m => m.Numero),
                new Column<Marche>(Dalrozo.Data.Strings.Libelle, m => m.Description),
                new Column<Marche>(Dalrozo.Data.Strings.NumeroDeLot, m => m.NumeroDeLot),
                new Column<Marche>(Dalrozo.Data.Strings.Collectivite, m => m.Collectivite?.ToString()),
                new Column<Marche>(Dalrozo.Data.Strings.DateDeDebut, m => m.DateDebut, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern),
                new Column<Marche>(Dalrozo.Data.Strings.DateDeFin, m => m.DateFin, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern),
                new Column<Marche>(Dalrozo.Data.Strings.DateDeNotification, m => m.DateDeNotification, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)
            );
            
            // The caption goes on the exercise table only when the market table was not written.
            // Whichever of the two tables appears first carries it, and two tables never both
            // carry it.
            AppendHtml
            (
                html,
                AlertesMarchesService.GetAlertesExercices(userId),
                "marches",
                notEmpty ? null : Strings.Marches,
                new Column<MarcheExercice>(Dalrozo.Data.Strings.Fournisseur, m => m.Fournisseur?.ToString()),
                new Column<MarcheExercice>(Dalrozo.Data.Strings.NumeroDeMarche, m => m.Marche.Numero),
                new Column<MarcheExercice>(Dalrozo.Data.Strings.Libelle, m => m.Marche.Description),
                new Column<MarcheExercice>(Dalrozo.Data.Strings.NumeroDeLot, m => m.Marche.NumeroDeLot),
                new Column<MarcheExercice>(Dalrozo.Data.Strings.DateDeDebut, m => m.DateDebut, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern),
                new Column<MarcheExercice>(Dalrozo.Data.Strings.DateDeFin, m => m.DateFin, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)
            );
        }

        /// <summary>
        /// Describes one table column for AppendHtml: the header text, the function that reads the
        /// cell value from a row, an optional format specifier, and an optional CSS class for the
        /// cells.
        /// </summary>
        private class Column<T>
        {
            /// <summary>
            /// Format is the part after the colon in a composite format item, for example "0.##" or
            /// a short date pattern. Null or empty means the value's default formatting.
            /// </summary>
            public Column(string header, Func<T, object> value, string format = null, string classes = null)
            {
                Header = header;
                Value = value;
                Format = format;
                Classes = classes;
            }

            public string Header { get; set; }

            public string Format { get; set; }

            public string Classes { get; set; }

            public Func<T, object> Value { get; set; }
        }
    }
}
