/*
 * Reads application-wide configuration parameters, either as whole row sets for the barcode and
 * mobile clients or one value at a time converted to a type the caller chooses. Single-value reads
 * go through GetEntity. It sends the parameters in ParametresLiesAuxInterfacesComptables to the
 * parameter rows of the active accounting interface and all others to the application
 * configuration table, and keeps each loaded row in a dictionary held by this instance. GetValue
 * then lets a linked form setting, turned into a value by GetFormSettingValue, override the stored
 * value, while GetCurrentValue returns the stored value alone. Both reduce the target type to one
 * that picks the boolean, text, integer or real column of the row.
 */
using Dalrozo.Data.Models.Configuration;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Dalrozo.Data.Services.Configuration
{
    public class ConfigurationApplicationService : Service<ConfigurationApplication>, IConfigurationApplicationService
    {
        /// <summary>
        /// Parameters read from the parameter list of the active accounting interface rather than
        /// from the application configuration table. GetEntity checks membership here to choose
        /// both the source and the cache.
        /// </summary>
        private static List<ParametreConfigApplication> ParametresLiesAuxInterfacesComptables = new List<ParametreConfigApplication>()
        {
            ParametreConfigApplication.VarianteId
        };

        /// <summary>
        /// Parameters the barcode (CB) client reads: scanning and agent authentication, and the
        /// stock movements it records.
        /// </summary>
        private static List<ParametreConfigApplication> ParametresCB = new List<ParametreConfigApplication>()
        {
            ParametreConfigApplication.CodeBarreScannerMatriculeAgent,
            ParametreConfigApplication.CodeBarreScannerReferenceFabriquant,
            ParametreConfigApplication.CodeBarres_ChaqueMagasinierDoitSynchroniserSesScans,
            ParametreConfigApplication.CodeBarres_AuthentificationDesAgentsSurLeCodeBarre,
            ParametreConfigApplication.CodeBarres_UtiliserCodeInterneEquipement,
            ParametreConfigApplication.CodeBarres_UtiliserCodeAnalytiqueService,
            ParametreConfigApplication.CodeBarres_ScannerBSsurDF,
            ParametreConfigApplication.RetirantObligatoireBS,
            ParametreConfigApplication.RetirantObligatoireLIV,
            ParametreConfigApplication.ScannerCaracteristiqueIdenfiantSurLesInventairesMobiliers,
            ParametreConfigApplication.MAG_AutoriserLaNumerotationDesArticlesConsommables,
            ParametreConfigApplication.PermettreLesSortiesSurLesEntreesDeStock,
            ParametreConfigApplication.GenererPretSurSortieEtReintregrationSurBTStock,
            ParametreConfigApplication.TypeScanPatrimoineRFID,
            ParametreConfigApplication.RLC_CONTROLE_UTILISER_PREMIERE_REFERENCE,
            ParametreConfigApplication.RLC_RETOURS_SANS_ETIQUETTE
        };

        /// <summary>
        /// Parameters the mobile client may read: the rules and defaults of the documents it
        /// enters (interventions, work and repair orders, tasks, supply requests, stock, assets).
        /// Server-side settings (mail server and its credentials, alerts, accounting, web
        /// platform) are left out.
        /// </summary>
        private static List<ParametreConfigApplication> ParametresMobile = new List<ParametreConfigApplication>()
        {
            ParametreConfigApplication.Interventions_ServiceGestionnaireObligatoire,
            ParametreConfigApplication.OrdresDeReparation_FacturationMainOeuvre,
            ParametreConfigApplication.OrdresDeReparation_FacturationBS,
            ParametreConfigApplication.OrdresDeReparation_FacturationDF,
            ParametreConfigApplication.OrdresDeReparation_FacturationVehicule,
            ParametreConfigApplication.OrdresDeReparation_FacturationLivraisonAR,
            ParametreConfigApplication.OrdresDeReparation_FacturationLivraisonPE,
            ParametreConfigApplication.Interventions_FacturationMainOeuvre,
            ParametreConfigApplication.Interventions_FacturationBS,
            ParametreConfigApplication.Interventions_FacturationDF,
            ParametreConfigApplication.Interventions_FacturationVehicule,
            ParametreConfigApplication.Interventions_FacturationLivraisonAR,
            ParametreConfigApplication.Interventions_FacturationLivraisonPE,
            ParametreConfigApplication.Interventions_FacturationPrets,
            ParametreConfigApplication.Interventions_NatureActiviteObligatoire,
            ParametreConfigApplication.Taches_TypeActiviteObligatoire,
            ParametreConfigApplication.ModeGestionTauxHoraire,
            ParametreConfigApplication.MainDOeuvreDecimale,
            ParametreConfigApplication.CodeTauxTVA,
            ParametreConfigApplication.ParcAuto_LibelleCodeParc,
            ParametreConfigApplication.CodeBarreScannerMatriculeAgent,
            ParametreConfigApplication.CodeBarreScannerReferenceFabriquant,
            ParametreConfigApplication.ParcAuto_MainDOeuvreDecimale,
            ParametreConfigApplication.CONTACT_ContactIntervention,
            ParametreConfigApplication.AdresseCodePostalParDefaut,
            ParametreConfigApplication.AdresseVilleParDefaut,
            ParametreConfigApplication.PatrimoineLibelleCodeMairie,
            ParametreConfigApplication.ServiceGestionnaireObligatoireSurDemandefourniture,
            ParametreConfigApplication.Interventions_EquipementObligatoire,
            ParametreConfigApplication.Taches_NatureActiviteObligatoire,
            ParametreConfigApplication.OrdresDeReparation_NatureActiviteObligatoire,
            ParametreConfigApplication.Intervention_PasserLesInterventionsEnCoursLorsDeLaCreationDesBonsDeTravaux,
            ParametreConfigApplication.DateDeLivraisonObligatoireDF,
            ParametreConfigApplication.DemandeurObligatoireDF,
            ParametreConfigApplication.RetirantObligatoireBS,
            ParametreConfigApplication.RetirantObligatoireLIV,
            ParametreConfigApplication.BonsDeTravaux_TypeActiviteObligatoire,
            ParametreConfigApplication.CodeBarres_UtiliserCodeInterneEquipement,
            ParametreConfigApplication.Patrimoine_OrdreAffichageVehicule,
            ParametreConfigApplication.CONTACT_ContactOR,
            ParametreConfigApplication.CodeBarres_UtiliserCodeAnalytiqueService,
            ParametreConfigApplication.Interventions_AfficherGeoLocalisationLieuIntervention,
            ParametreConfigApplication.CodeBarres_ScannerBSsurDF,
            ParametreConfigApplication.CONTACT_ContactORRoleAgent,
            ParametreConfigApplication.ScannerCaracteristiqueIdenfiantSurLesInventairesMobiliers,
            ParametreConfigApplication.Activer_evaluation_equipement,
            ParametreConfigApplication.MAG_AutoriserLaNumerotationDesArticlesConsommables,
            ParametreConfigApplication.PermettreLesSortiesSurLesEntreesDeStock,
            ParametreConfigApplication.GenererPretSurSortieEtReintregrationSurBTStock,
            ParametreConfigApplication.TypeScanPatrimoineRFID
        };

        /// <summary>
        /// Both caches start empty and are filled on first use by GetEntity, so GetEntity queries a
        /// given parameter at most once per service instance.
        /// </summary>
        public ConfigurationApplicationService(IDbContext dbContext, IApplicationSettingFormSettingService applicationSettingFormSettingService, IFormSettingService formSettingService)
            : base(dbContext)
        {
            ConfigurationApplication = new Dictionary<ParametreConfigApplication, ConfigurationApplication>();
            ConfigurationInterfaceParametre = new Dictionary<ParametreConfigApplication, ConfigurationInterfaceParametre>();
            ApplicationSettingFormSettingService = applicationSettingFormSettingService;
            FormSettingService = formSettingService;
        }

        /// <summary>
        /// Cache of application rows by parameter, filled by GetEntity. A null entry records that
        /// no row exists, so a missing parameter is not queried again, and changes made in the
        /// database after the first read are not seen by this instance.
        /// </summary>
        private IDictionary<ParametreConfigApplication, ConfigurationApplication> ConfigurationApplication { get; set; }
        /// <summary>
        /// Cache of accounting-interface parameter rows, filled by GetEntity only for parameters
        /// listed in ParametresLiesAuxInterfacesComptables.
        /// </summary>
        private IDictionary<ParametreConfigApplication, ConfigurationInterfaceParametre> ConfigurationInterfaceParametre { get; set; }

        private IApplicationSettingFormSettingService ApplicationSettingFormSettingService { get; }
        private IFormSettingService FormSettingService { get; }

        /// <summary>
        /// Projects the enum values to their integer ids so Contains can be matched against the Id
        /// column. The query runs when the caller enumerates it, not here, and AsNoTracking keeps
        /// the returned rows out of the context's change tracking.
        /// </summary>
        private IQueryable<ConfigurationApplication> GetConfigurationApplication(IEnumerable<ParametreConfigApplication> parameters)
        {
            var list = parameters.Select(p => (int)p);
            return Set().AsNoTracking().Where(c => list.Contains(c.Id));
        }

        public IQueryable<ConfigurationApplication> GetConfigurationApplicationCB()
        {
            return GetConfigurationApplication(ParametresCB);
        }

        public IQueryable<ConfigurationApplication> GetConfigurationApplicationMobile()
        {
            return GetConfigurationApplication(ParametresMobile);
        }

        /// <summary>
        /// Queries the row on every call, bypassing the GetEntity cache, and returns null when no
        /// row has this id.
        /// </summary>
        public ConfigurationApplication GetConfigurationApplicationParameter(ParametreConfigApplication parameter)
        {
            return Set<ConfigurationApplication>().AsNoTracking().FirstOrDefault(x => x.Id == (int)parameter);
        }

        /// <summary>
        /// A matching form setting, when present and non-null, takes precedence over the stored
        /// application value and is converted through the enum or nullable underlying type
        /// before being returned as T.
        /// </summary>
        public T GetValue<T>(ParametreConfigApplication param)
        {
            // Null when the parameter has no row: the value is then default(T).
            var config = this.GetEntity(param);
            object val = null;


            // Nullable and enum targets are reduced to the type that picks the column. For int?,
            // or for an enum backed by int, type becomes int, so IntValue is read.
            Type type = typeof(T);
            if (type.IsNullable())
            {
                type = Nullable.GetUnderlyingType(type);
            }

            if (type.IsEnum)
            {
                type = Enum.GetUnderlyingType(type);
            }

            // Any other target type, such as DateTime, matches no branch and leaves val null, so
            // the result then depends only on the form setting.
            if (type.Equals(typeof(bool)))
            {
                val = config?.BoolValue;
            }
            else if (type.Equals(typeof(string)))
            {
                val = config?.TextValue;
            }
            else if (type.Equals(typeof(short)) || type.Equals(typeof(int)) || type.Equals(typeof(long)))
            {
                val = config?.IntValue;
            }
            else if (type.Equals(typeof(float)) || type.Equals(typeof(double)) || type.Equals(typeof(decimal)))
            {
                val = config?.RealValue;
            }

            // The form-setting link is looked up on every call and is not cached, unlike the
            // entity returned by GetEntity.
            var appSettingFormSetting = ApplicationSettingFormSettingService.Get(param);
            if (appSettingFormSetting != null)
            {
                var value = GetFormSettingValue(this.FormSettingService, appSettingFormSetting);
                if (value != null)
                {
                    // Convert.ChangeType is given the underlying type, so nullable and enum
                    // targets accept the form value.
                    return (T)Convert.ChangeType(value, type);
                }
            }

            // Reached when no form setting applies or its value is null. A missing row or a null
            // column then gives default(T), for example false for bool or null for int?.
            if (val == null)
            {
                return default(T);
            }
            return (T)Extensions.ConvertValue(val, type);
        }

        /// <summary>
        /// Returns the row for the parameter from the cache that matches its source, loading and
        /// storing it on first use.
        /// </summary>
        private IConfigurationApplication GetEntity(ParametreConfigApplication param)
        {
            if (ParametresLiesAuxInterfacesComptables.Contains(param))
            {
                ConfigurationInterfaceParametre conf = null;
                if (!ConfigurationInterfaceParametre.TryGetValue(param, out conf))
                {
                    // Uses the first interface marked Active. First throws
                    // InvalidOperationException when no interface is active or the active one has
                    // no parameter with this id, and nothing is cached in that case.
                    conf = Set<ConfigurationInterface>().Include(x => x.Parameters).First(x => x.Active).Parameters.First(x => x.Parameter == param);
                    ConfigurationInterfaceParametre.Add(param, conf);
                }
                return conf;
            }
            else
            {
                ConfigurationApplication conf = null;
                if (!ConfigurationApplication.TryGetValue(param, out conf))
                {
                    // FirstOrDefault yields null for a missing row, and that null is cached as
                    // well.
                    conf = Set().Where(c => c.Id.Equals((int)param)).FirstOrDefault();
                    ConfigurationApplication.Add(param, conf);
                }
                return conf;
            }
        }

        /// <summary>
        /// Same type reduction and column choice as GetValue but with no form-setting override, so
        /// it returns only what is stored for the parameter, or default(T) when nothing is.
        /// </summary>
        public T GetCurrentValue<T>(ParametreConfigApplication param)
        {
            var config = this.GetEntity(param);
            object val = null;

            Type type = typeof(T);
            if (type.IsNullable())
            {
                type = Nullable.GetUnderlyingType(type);
            }

            if (type.IsEnum)
            {
                type = Enum.GetUnderlyingType(type);
            }

            if (type.Equals(typeof(bool)))
            {
                val = config?.BoolValue;
            }
            else if (type.Equals(typeof(string)))
            {
                val = config?.TextValue;
            }
            else if (type.Equals(typeof(short)) || type.Equals(typeof(int)) || type.Equals(typeof(long)))
            {
                val = config?.IntValue;
            }
            else if (type.Equals(typeof(float)) || type.Equals(typeof(double)) || type.Equals(typeof(decimal)))
            {
                val = config?.RealValue;
            }

            if (val == null)
            {
                return default(T);
            }

            return (T)Extensions.ConvertValue(val, type);
        }

        /// <summary>
        /// Turns the form setting linked to an application parameter into a value GetValue can
        /// convert: a string, a bool or a DateTime?, depending on FormSettingType. Null means no
        /// override and is returned when the link or the form setting is absent, or when the type
        /// is none of the four handled here.
        /// </summary>
        public static object GetFormSettingValue(IFormSettingService formSettingService, ApplicationSettingFormSetting appSettingFormSetting)
        {
            if (appSettingFormSetting != null)
            {
                var formSetting = formSettingService.Get(appSettingFormSetting);
                if (formSetting != null)
                {
                    var type = appSettingFormSetting.FormSettingType;
                    if (type == FormSettingType.String)
                    {
                        return formSetting.StringValue;
                    }
                    else if (type == FormSettingType.Boolean)
                    {
                        // InvertValue flips the mapping: with ShortValue 0 the result is false
                        // normally and true when inverted.
                        return (appSettingFormSetting.InvertValue) ? formSetting.ShortValue == 0 : formSetting.ShortValue != 0;
                    }
                    else if (type == FormSettingType.Time)
                    {
                        // The short is a count of minutes added to the default DateTime, giving a
                        // time of day, so 90 becomes 01:30. A null count yields null, so GetValue
                        // falls back to the stored value.
                        DateTime? dt = null;
                        if (formSetting.ShortValue != null)
                        {
                            DateTime dateTime = new DateTime();
                            dt = dateTime.AddMinutes((double)formSetting.ShortValue.Value);
                        }

                        return dt;
                    }
                    else if (type == FormSettingType.Int)
                    {
                        // The stored number is read as an OperationEnum, and the result is whether
                        // it equals Fusion, so this branch returns a bool rather than the number
                        // itself.
                        return ((Tools.OperationEnum)formSetting.ShortValue.Value) == Tools.OperationEnum.Fusion;
                    }
                }
            }
            return null;
        }
    }
}
