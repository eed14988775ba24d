/*
 * Reads the single licence record, decrypts its key on first use and reuses it, then answers
 * licensing questions by scanning the decrypted text as comma-separated KEY=VALUE entries. Count
 * lookups, expiration checks and the client getters all read that cached string. CheckLicense runs
 * its checks in order: the version, then the general expiry, then for the mobile product the
 * mobile expiry and the device quota. It then queues a device entry and a connection record on the
 * context without saving them. RegisterApplicationVersion separately records this web server's
 * assembly version and saves it.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Text.RegularExpressions;
using Dalrozo.Data;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Utils;
using log4net;

namespace Dalrozo.Data.Services.Configuration
{
    /// <summary>
    /// Service de manipulation de l'entité <see cref="Licence210"/>.
    /// </summary>
    public class Licence210Service : Service<Licence210>, ILicence210Service
    {
        /// <summary>
        /// Entries in the decrypted licence text are separated by this comma. Each value runs from
        /// its label up to the next comma, or to the end of the text.
        /// </summary>
        private const string SEPARATOR = ",";
        private const string NUMERO_LABEL = "NUMERO=";
        private const string CLIENT_LABEL = "CLIENT=";
        /// <summary>
        /// Label for the mobile licence count. It never occurs inside LICMOBILEEXPIR=, because that
        /// label continues with E rather than =, so the two labels are not confused.
        /// </summary>
        private const string LICMOBILE = "LICMOBILE=";
        private const string LICMOBILE_LABEL_EXPIR = "LICMOBILEEXPIR=";

        /// <summary>
        /// Informations de licence.
        /// </summary>
        private string _licenseString;

        /// <summary>Constructeur.</summary>
        public Licence210Service(IDbContext dbContext, IUtilisateursService utilisateursService, IDalrozoWebLogManager logManager)
            : base(dbContext)
        {
            this.UtilisateursService = utilisateursService;
            Log = logManager.Log;
        }

        /// <summary>Service d'utilisateurs.</summary>
        private IUtilisateursService UtilisateursService { get; set; }


        /// <summary>Journal des logs.</summary>
        private ILog Log { get; }

        /// <summary>Informations de licence.</summary>
        private string LicenseString
        {
            get
            {
                // Null means the text is not yet loaded. Once decrypted, it is kept for the life
                // of this instance, so later lookups avoid another database read and decryption.
                if (_licenseString == null)
                {
                    _licenseString = new DalrozoEncrypter().DecryptTextFromEncryptedByteArray(GetLicence210().Key);
                }
                return _licenseString;
            }
        }

        /// <summary>Retourne l'enregistrement de licence.</summary>
        public Licence210 GetLicence210()
        {
            // AsNoTracking reads the first licence row without attaching it to the context. Null
            // is returned when the table is empty.
            return Set().AsNoTracking().FirstOrDefault();
        }

        /// <summary>Retourne vrai si une licence de l'élément demandé est active.</summary>
        public bool HasLicense(string serviceName, string actionName)
        {
            // A licence on the whole service grants every action. Otherwise a SERVICE/ACTION key
            // is tried: service Stock with action Export looks for STOCK/EXPORT=n.
            if (GetLicenceCount(serviceName) > 0)
            {
                return true;
            }

            return !string.IsNullOrEmpty(actionName) &&
                   GetLicenceCount($"{serviceName}/{actionName}") > 0;
        }

        /// <summary>Retourne le nombre de licences pour le module spécifié.</summary>
        public int GetLicenceCount(LicenceModuleKey moduleKey = LicenceModuleKey.None)
        {
            // The enum member name is uppercased to form the key, so the default None looks for
            // NONE=n.
            return GetLicenceCount(moduleKey.ToString().ToUpper());
        }

        /// <summary>Retourne le nombre de licence pour la clé spécifiée.</summary>
        private int GetLicenceCount(string identifier)
        {
            string licenceString = LicenseString;
            identifier = identifier.ToUpper();

            // The pattern takes the first occurrence of the key followed by = and digits, and the
            // prefix is then stripped to keep only the digits. For example, identifier compta
            // against CLIENT=X,COMPTA=3 matches COMPTA=3 and yields 3.
            Regex regex = new Regex(identifier + "=" + @"\d+");
            Match match = regex.Match(licenceString);

            if (match.Success)
            {
                // A digit run too long for an int fails TryParse and, like a missing key, yields
                // 0.
                if (int.TryParse(match.Captures[0].Value.Replace(identifier + "=", ""), out int value))
                {
                    return value;
                }
            }
            return 0;
        }

        /// <summary>Retourne vrai si le module spécifié n'est pas expiré.</summary>
        public bool CheckExpirationDate(LicenceModuleKey moduleKey = LicenceModuleKey.None)
        {
            string licenceString = LicenseString;
            // Only the module name is uppercased; the Exp= suffix keeps its case. IndexOf is
            // case-sensitive, so module None looks exactly for NONEExp=.
            string expirationKey = moduleKey.ToString().ToUpper() + "Exp=";

            int index = licenceString.IndexOf(expirationKey);
            // A module without an expiration entry never expires.
            if (index == -1) return true;

            index += expirationKey.Length;
            int separatorIndex = licenceString.IndexOf(SEPARATOR, index);
            string expirationValueString = separatorIndex == -1
                ? licenceString.Substring(index)
                : licenceString.Substring(index, separatorIndex - index);

            // Dashes become slashes, so both 31-12-2030 and 31/12/2030 parse with the day-first
            // format. Any other text fails to parse and counts as expired.
            if (DateTime.TryParseExact(expirationValueString.Replace('-', '/'), "dd/MM/yyyy",
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out DateTime dateTime))
            {
                DateTime now = GetCurrentDateTime();
                // The date must be strictly after today, so a licence ending today is already
                // reported as expired.
                if (dateTime.Date > now.Date)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Retourne le nom du client.</summary>
        public string GetClient()
        {
            string client = string.Empty;

            // Returns the text after CLIENT= up to the next comma, or to the end when it is the
            // last entry. Returns an empty string when the label is absent.
            int index = LicenseString.IndexOf(CLIENT_LABEL);
            if (index == -1) return client;

            index += CLIENT_LABEL.Length;
            int separatorIndex = LicenseString.IndexOf(SEPARATOR, index);
            client = separatorIndex == -1 ? LicenseString.Substring(index) : LicenseString.Substring(index, separatorIndex - index);

            return client;
        }

        /// <summary>Retourne le numéro client.</summary>
        public string GetNumber()
        {
            string client = string.Empty;

            // Same extraction as GetClient but for NUMERO=. The value is returned as text, not
            // parsed.
            int index = LicenseString.IndexOf(NUMERO_LABEL);
            if (index == -1)
                return client;

            index += NUMERO_LABEL.Length;
            int separatorIndex = LicenseString.IndexOf(SEPARATOR, index);
            client = separatorIndex == -1
                ? LicenseString.Substring(index)
                : LicenseString.Substring(index, separatorIndex - index);

            return client;
        }

        /// <summary>Retourne vrai si le service nomade n'est pas expiré.</summary>
        private bool CheckExpirationDateOfMobile()
        {
            // Unlike CheckExpirationDate, dashes are not replaced, so only the dd/MM/yyyy form
            // with slashes is accepted. A missing entry still means not expired.
            int index = LicenseString.IndexOf(LICMOBILE_LABEL_EXPIR);
            if (index == -1) return true;

            index += LICMOBILE_LABEL_EXPIR.Length;
            int separatorIndex = LicenseString.IndexOf(SEPARATOR, index);
            string expirationValueString = separatorIndex == -1
                ? LicenseString.Substring(index)
                : LicenseString.Substring(index, separatorIndex - index);

            if (DateTime.TryParseExact(expirationValueString, "dd/MM/yyyy",
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out DateTime dateTime))
            {
                DateTime now = GetCurrentDateTime();
                if (dateTime.Date > now.Date)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Vérifie les données de licence.</summary>
        public void CheckLicense(string deviceId, string productName, Version dalrozoMinVersion)
        {
            // Only Major and Minor of the stored licence version are kept before comparing with
            // the required minimum. For example, 5.54.4 becomes 5.54.
            Version licenceVersion = new Version(GetLicence210().VersionNumber);
            licenceVersion = new Version(licenceVersion.Major, licenceVersion.Minor);

            if (licenceVersion < dalrozoMinVersion)
            {
                throw new Exception(string.Format(Strings.DalrozoWebEstIncompatibleAvecDalrozo, Environment.NewLine, licenceVersion, dalrozoMinVersion));
            }

            // The general expiry is read from the None module's entry and is checked for every
            // product, before any device handling.
            if (!CheckExpirationDate())
            {
                throw new Exception(Strings.LaLicenceDDalrozoAExpire);
            }

            Utilisateur utilisateur = UtilisateursService.GetConnectedUser();

            if (productName.Equals("DalrozoMobile"))
            {
                if (!CheckExpirationDateOfMobile())
                {
                    throw new Exception(Strings.LaLicenceDDalrozoNomadeAExpire);
                }

                // The mobile count entry must exist and hold a non-zero integer. A missing entry,
                // a non-numeric value or 0 all raise the same no-licence error.
                string licenceString = LicenseString;
                int index = licenceString.IndexOf(LICMOBILE);
                if (index == -1)
                {
                    throw new Exception(Strings.AucuneLicenceDisponible);
                }

                index += LICMOBILE.Length;
                int separatorIndex = licenceString.IndexOf(SEPARATOR, index);
                if (!int.TryParse(separatorIndex == -1 ? licenceString.Substring(index) : licenceString.Substring(index, separatorIndex - index), out int nombreLicence) || nombreLicence == 0)
                {
                    throw new Exception(Strings.AucuneLicenceDisponible);
                }

                if (!string.IsNullOrEmpty(deviceId))
                {
                    IDbSet<TypeAdresse> typeAdresseSet = Set<TypeAdresse>();

                    // Devices are stored as address types with no third-party type, no patrimony
                    // type and Modifiable false. Each label starts with the device id followed by
                    // a space, in the format written below.
                    var devicesQuery = typeAdresseSet.Where(ta => ta.TypeTiers == TypeTiers.Aucun 
                                                                  && ta.TypePatrimoine == Models.Patrimoine.TypePatrimoine.Aucun
                                                                  && ta.Modifiable == false);
                    // A device counts as known when the first word of a label equals deviceId,
                    // ignoring case.
                    bool deviceIdExist = devicesQuery.Any(ta => ta.Libelle.Substring(0, ta.Libelle.IndexOf(" ")).ToUpper() == deviceId.ToUpper());

                    int nombreDevices = devicesQuery.Count();
                    // Example with 3 licences: with 3 registered devices a known device gets in
                    // but a new one is refused, and with 4 registered devices everyone is refused.
                    if (nombreDevices > nombreLicence || nombreDevices == nombreLicence && !deviceIdExist)
                    {
                        throw new Exception(string.Format(Strings.LeNombreDePeripheriquesMaximumAccordeParVotreLicenceEstAtteint, nombreLicence));
                    }

                    if (!deviceIdExist)
                    {
                        TypeAdresse typeAdresse = new TypeAdresse
                        {
                            Libelle = string.Format("{0} [{1}]", deviceId, utilisateur.Id),
                            TypeTiers = TypeTiers.Aucun
                        };
                        // The new device is only added to the set. Nothing in this method calls
                        // SaveChanges, so the device is stored when the caller saves the context.
                        typeAdresseSet.Add(typeAdresse);
                    }
                }
            }

            // Without a device id, no connection record is created for either product.
            if (string.IsNullOrEmpty(deviceId)) return;

            DateTime date = GetCurrentDateTime();
            // Start, end and last-alive times all begin at the same timestamp. The product name
            // decides both the domain label and the application code.
            UtilisateurConnecte utilisateurConnection = new UtilisateurConnecte
            {
                DateDebut = date,
                DateFin = date,
                DateEnVie = date,
                DomaineName = productName.Equals("DalrozoMobile") ? "Dalrozo Nomade" : "Dalrozo-CB",
                MachineName = deviceId,
                UserName = "_",

                UserId = utilisateur.Id,
                CodeApplication = productName.Equals("DalrozoMobile") ? eCodeApplication.DalrozoMobile : eCodeApplication.DalrozoCB,

                VersionServeurWeb = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(),
            };

            // Device details are filled in only when the user service holds mobile information.
            if (UtilisateursService.MobileInformation != null)
            {
                utilisateurConnection.VersionAplication = UtilisateursService.MobileInformation.AppVersion;
                utilisateurConnection.Constructeur = UtilisateursService.MobileInformation.Manufacturer;
                utilisateurConnection.Modele = UtilisateursService.MobileInformation.Model;
                utilisateurConnection.OS = $"Android SDK: {UtilisateursService.MobileInformation.SDKVersion} ({UtilisateursService.MobileInformation.VersionRelease})";
            }

            // Like the device entry, this connection record is queued on the context and not saved
            // here.
            Set<UtilisateurConnecte>().Add(utilisateurConnection);
        }

        /// <summary>Enregistre en logs une information.</summary>
        public void LogInfo(string message)
        {
            Log.Info(message);
        }

        /// <summary>Enregistre en logs une erreur.</summary>
        public void LogError(string message)
        {
            Log.Error(message);
        }

        /// <summary>Permet l'enregistrement du numéro de version du service dans les applications enregistrées.</summary>
        public void RegisterApplicationVersion()
        {
            // Any failure, including the database connection, is logged and swallowed, so a failed
            // registration never propagates to the caller.
            try
            {
                Log.Info("Connexion à la base DALROZO...");
                Licence210 licence = GetLicence210();
                Log.Info("OK.");

                // Registration happens only when a licence row exists and its version is at least
                // 5.54.4.
                if (licence != null && new Version(licence.VersionNumber) >= new Version(5, 54, 4))
                {
                    // There is one row per application code, domain and machine. An existing row
                    // is reused and only its version is updated.
                    ApplicationInformation appInfo =
                        Set<ApplicationInformation>().FirstOrDefault(x =>
                            x.CodeApplication == eCodeApplication.DalrozoWeb &&
                            x.DomaineName == Environment.UserDomainName &&
                            x.MachineName == Environment.MachineName);

                    DateTime date = GetCurrentDateTime();

                    if (appInfo == null)
                    {
                        appInfo = new ApplicationInformation
                        {
                            DomaineName = Environment.UserDomainName,
                            MachineName = Environment.MachineName,
                            CodeApplication = eCodeApplication.DalrozoWeb
                        };

                        Set<ApplicationInformation>().Add(appInfo);
                    }

                    appInfo.VersionAplication = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    // Unlike CheckLicense, this method saves its own changes.
                    Context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // The base exception, the top-level message and the direct inner message are each
                // logged, so the same text may appear more than once when the chain is short.
                Log.Error(ex.GetBaseException().Message);
                Log.Error(ex.Message);

                if (ex.InnerException != null)
                {
                    Log.Error(ex.InnerException.Message);
                }
            }
        }

        /// <summary>
        /// Returns the stored version string that CheckLicense and RegisterApplicationVersion also
        /// read.
        /// </summary>
        public string GetVersionNumber()
        {
            return GetLicence210().VersionNumber;
        }
    }
}
