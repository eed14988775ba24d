namespace Dalrozo.WindowsServiceInstaller.Providers
{
    /// <summary>
    /// Types de base de données gérés par l'éditeur de chaînes de connexion. The values follow the
    /// order of the combo box and of the tab pages of UcConnectionString, from zero, since the combo
    /// index is taken as the type.
    /// </summary>
    public enum eConnectionType
    {
        SQL = 0,
        ORACLE = 1,
        POSTGRE = 2
    }
}
