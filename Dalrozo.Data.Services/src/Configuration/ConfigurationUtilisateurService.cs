/*
 * Reads per-user configuration parameters, either as a row set of the mobile parameters for the
 * connected user or one value at a time for a given user, converted to a type the caller chooses.
 * GetValue looks rows up in a dictionary held by this instance, keyed by a Key of parameter and
 * user id, and loads them through GetConfigurationUtilisateur on a miss. It then picks the
 * boolean, text or integer column from the target type. When the context reports IsPostgre, that
 * lookup works on the whole table loaded into memory.
 */
using Dalrozo.Data.Models.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Configuration
{
    public class ConfigurationUtilisateurService : ServiceBase<ConfigurationUtilisateur>, IConfigurationUtilisateurService
    {
        /// <summary>
        /// Per-user defaults and behaviours the mobile client reads when it creates or handles
        /// documents; the synchronisation checks some of them (store, departments, executing
        /// workshops) before loading the matching menus.
        /// </summary>
        private static List<ParametreConfigUtilisateur> ParametresMobile = new List<ParametreConfigUtilisateur>()
        {
            ParametreConfigUtilisateur.Stock_CodeMagasin,
            ParametreConfigUtilisateur.Interventions_CodeServiceGestionnaire,
            ParametreConfigUtilisateur.Interventions_CodeServiceDemandeur,
            ParametreConfigUtilisateur.OrdreDeReparation_ServiceExecutantId,
            ParametreConfigUtilisateur.BonDeTravaux_ServiceExecutantId,
            ParametreConfigUtilisateur.Patrimoine_OrdreAffichageTxtEquipement,
            ParametreConfigUtilisateur.Patrimoine_OrdreAffichageVehicule,
            ParametreConfigUtilisateur.Taches_Batiment_ServiceExecutantId,
            ParametreConfigUtilisateur.Taches_Batiment_NatureActiviteId,
            ParametreConfigUtilisateur.Taches_Batiment_TypeActiviteId,
            ParametreConfigUtilisateur.Taches_EspaceVert_ServiceExecutantId,
            ParametreConfigUtilisateur.Taches_EspaceVert_NatureActiviteId,
            ParametreConfigUtilisateur.Taches_EspaceVert_TypeActiviteId,
            ParametreConfigUtilisateur.Taches_Voirie_ServiceExecutantId,
            ParametreConfigUtilisateur.Taches_Voirie_NatureActiviteId,
            ParametreConfigUtilisateur.Taches_Voirie_TypeActiviteId,
            ParametreConfigUtilisateur.AccepterAutomatiquementDFO,
            ParametreConfigUtilisateur.Interventions_CodeNatureActivite,
            ParametreConfigUtilisateur.OrdreDeReparation_CodeNatureActivite,
            ParametreConfigUtilisateur.Interventions_CreerALEtatEnAttente,
            ParametreConfigUtilisateur.CodeServiceGestionnaireDemande,
            ParametreConfigUtilisateur.OrdreDeReparation_CreerALEtatEnAttente,
            ParametreConfigUtilisateur.Taches_Administratives_ServiceExecutantId,
            ParametreConfigUtilisateur.Taches_Administratives_NatureActiviteId,
            ParametreConfigUtilisateur.Taches_Administratives_TypeActiviteId,
            ParametreConfigUtilisateur.BonDeTravaux_TypeActiviteId,
            ParametreConfigUtilisateur.BonDeTravaux_MaitreDOeuvreId,
            ParametreConfigUtilisateur.OrdreDeReparation_MaitreDOeuvreId
        };

        /// <summary>
        /// The cache starts empty and is filled on first use by GetValue.
        /// </summary>
        public ConfigurationUtilisateurService(IDbContext dbContext, IUtilisateursService utilisateursService)
            : base(dbContext)
        {
            UtilisateursService = utilisateursService;
            ConfigurationUtilisateur = new Dictionary<Key, ConfigurationUtilisateur>();
        }

        /// <summary>
        /// Cache of rows by parameter and user. A null entry records that the user has no row for
        /// that parameter, so this instance does not query it again.
        /// </summary>
        private IDictionary<Key, ConfigurationUtilisateur> ConfigurationUtilisateur { get; set; }
        private IUtilisateursService UtilisateursService { get; set; }

        /// <summary>
        /// When Context.IsPostgre() is true, ToList loads every row of the table and any filter a
        /// caller adds afterwards runs in memory. Otherwise the filters are translated into the
        /// database query.
        /// </summary>
        public IQueryable<ConfigurationUtilisateur> GetConfigurationUtilisateur()
        {
            if (Context.IsPostgre())
                return Set<ConfigurationUtilisateur>().ToList().AsQueryable();
            else
                return Set<ConfigurationUtilisateur>();
        }

        /// <summary>
        /// Filters on the connected user and on the parameter ids, querying the set directly rather
        /// than through the IsPostgre branch of the public overload.
        /// </summary>
        private IQueryable<ConfigurationUtilisateur> GetConfigurationUtilisateur(IEnumerable<ParametreConfigUtilisateur> parameters)
        {
            var connectedUserId = UtilisateursService.GetConnectedUserId();
            var list = parameters.Select(p => (int)p);
            return Set<ConfigurationUtilisateur>().Where(c => c.CodeUtilisateur == connectedUserId && list.Contains(c.CodeParametre));
        }

        public IQueryable<ConfigurationUtilisateur> GetConfigurationUtilisateurMobile()
        {
            return GetConfigurationUtilisateur(ParametresMobile);
        }

        public T GetValue<T>(ParametreConfigUtilisateur param)
        {
            return GetValue<T>(param, UtilisateursService.GetConnectedUserId());
        }

        /// <summary>
        /// For example, the first call for Stock_CodeMagasin and user 12 queries and caches the
        /// row. Later calls with the same pair reuse it, even when it was null.
        /// </summary>
        public T GetValue<T>(ParametreConfigUtilisateur param, int userId)
        {
            var key = new Key { Param = param, UserId = userId };
            ConfigurationUtilisateur conf;
            if (!ConfigurationUtilisateur.TryGetValue(key, out conf))
            {
                conf = GetConfigurationUtilisateur().Where(p => p.CodeParametre.Equals((int)param) && p.CodeUtilisateur == userId).FirstOrDefault();
                ConfigurationUtilisateur.Add(key, conf);
            }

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

            // There is no RealValue branch here, so float, double and decimal targets, like any
            // other unmatched type, return default(T).
            if (conf != null)
            {
                if (type.Equals(typeof(bool)))
                {
                    val = conf.BoolValue;
                }
                else if (type.Equals(typeof(string)))
                {
                    val = conf.TextValue;
                }
                else if (type.Equals(typeof(short)) || type.Equals(typeof(int)) || type.Equals(typeof(long)))
                {
                    val = conf.IntValue;
                }
            }

            if (val == null)
            {
                return default(T);
            }

            return (T)Extensions.ConvertValue(val, type);
        }

        /// <summary>
        /// Dictionary key made of parameter and user. The default Dictionary comparer uses this
        /// IEquatable&lt;Key&gt;.Equals, so two distinct Key objects holding the same values find
        /// the same entry.
        /// </summary>
        private class Key : IEquatable<Key>
        {
            public ParametreConfigUtilisateur Param { get; set; }

            public int UserId { get; set; }

            public bool Equals(Key other)
            {
                return other != null && this.Param == other.Param && this.UserId == other.UserId;
            }

            /// <summary>
            /// XOR of the parameter's integer value and the user id. Parameter 3 with user 5 and
            /// parameter 5 with user 3 both hash to 6; they only share a bucket, since Equals still
            /// tells them apart.
            /// </summary>
            public override int GetHashCode()
            {
                return ((int)this.Param) ^ this.UserId;
            }
        }
    }
}
