using Dalrozo.WindowsServiceInstaller.Providers;

namespace Dalrozo.WindowsServiceInstaller.Controls
{
    /// <summary>
    /// Page de l'éditeur de chaînes de connexion pour PostgreSQL (Npgsql) : serveur, port, base,
    /// utilisateur et mot de passe, stocké chiffré.
    /// </summary>
    public class UcPostgreConnection : UcConnection
    {
        public UcPostgreConnection()
        {
            AddField("txtServer", "Serveur", false, "Server", "Host");
            AddField("txtPort", "Port", false, "Port");
            AddField("txtDatabase", "Base de données", false, "Database");
            AddField("txtUser", "Utilisateur", false, "User ID", "Username", "User Name", "UserId");
            AddField("txtPassword", "Mot de passe", true, "Password");
        }

        public override ProviderInfo ProviderInfo => ConnectionProvider.ProviderList[eConnectionType.POSTGRE];

        public override string ConnectionString
        {
            get { return GetFieldsConnectionString(); }
            set { SetFieldsConnectionString(value); }
        }
    }
}
