/*
 * Holds the fixed list of supported database types, each paired with a display name and an ADO.NET
 * provider invariant name. The display name reaches the provider combo through
 * ProviderInfo.ToString. The provider name is written into ConnectionStringSettings, matched when
 * settings are loaded, and passed to ConnectionFactory when a connection is tested.
 */
using System.Collections.Generic;

namespace Dalrozo.WindowsServiceInstaller.Providers
{
    class ConnectionProvider
    {
        #region Properties

        private static Dictionary<eConnectionType, ProviderInfo> m_providerList;

        public static Dictionary<eConnectionType, ProviderInfo> ProviderList
        {
            get
            {
                // Built on first access and kept for the process; every caller gets the same
                // dictionary instance.
                if (m_providerList == null)
                {
                    m_providerList = new Dictionary<eConnectionType, ProviderInfo>()
                    {
                        { eConnectionType.SQL, new ProviderInfo() { DisplayName = "SQL Server", ProviderName = "System.Data.SqlClient" } },
                        { eConnectionType.ORACLE, new ProviderInfo() { DisplayName = "ORACLE", ProviderName = "Oracle.ManagedDataAccess.Client" } },
                        { eConnectionType.POSTGRE, new ProviderInfo() { DisplayName = "Postgre SQL", ProviderName = "Npgsql" } }
                    };
                }

                return m_providerList;
            }
        }

        #endregion Properties

    }

    /// <summary>
    /// Informations sur un fournisseur de base de données
    /// </summary>
    public class ProviderInfo
    {
        #region Properties

        public string DisplayName
        {
            get;
            set;
        }

        /// <summary>
        /// Must differ between entries, since SetConnectionStringSettings picks the first type
        /// whose ProviderName matches.
        /// </summary>
        public string ProviderName
        {
            get;
            set;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Retourne le nom du label
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return DisplayName;
        }

        #endregion Methods
    }

}
