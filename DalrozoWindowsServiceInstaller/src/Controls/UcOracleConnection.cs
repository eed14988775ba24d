using Dalrozo.WindowsServiceInstaller.Providers;

namespace Dalrozo.WindowsServiceInstaller.Controls
{
    /// <summary>
    /// Page de l'éditeur de chaînes de connexion pour ORACLE : source de données (nom TNS ou
    /// hôte:port/service), utilisateur et mot de passe, stocké chiffré.
    /// </summary>
    public class UcOracleConnection : UcConnection
    {
        public UcOracleConnection()
        {
            AddField("txtDataSource", "Source de données", false, "DATA SOURCE");
            AddField("txtUser", "Utilisateur", false, "USER ID");
            AddField("txtPassword", "Mot de passe", true, "PASSWORD");
        }

        public override ProviderInfo ProviderInfo => ConnectionProvider.ProviderList[eConnectionType.ORACLE];

        public override string ConnectionString
        {
            get { return GetFieldsConnectionString(); }
            set { SetFieldsConnectionString(value); }
        }
    }
}
