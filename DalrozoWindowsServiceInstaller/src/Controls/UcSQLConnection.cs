using Dalrozo.WindowsServiceInstaller.Providers;

namespace Dalrozo.WindowsServiceInstaller.Controls
{
    /// <summary>
    /// Page de l'éditeur de chaînes de connexion pour SQL Server : serveur, base, utilisateur et mot
    /// de passe, stocké chiffré.
    /// </summary>
    public class UcSQLConnection : UcConnection
    {
        public UcSQLConnection()
        {
            AddField("txtServer", "Serveur", false, "Data Source", "Server", "Address");
            AddField("txtDatabase", "Base de données", false, "Initial Catalog", "Database");
            AddField("txtUser", "Utilisateur", false, "User ID", "UID");
            AddField("txtPassword", "Mot de passe", true, "Password", "PWD");
        }

        public override ProviderInfo ProviderInfo => ConnectionProvider.ProviderList[eConnectionType.SQL];

        public override string ConnectionString
        {
            get { return GetFieldsConnectionString(); }
            set { SetFieldsConnectionString(value); }
        }
    }
}
