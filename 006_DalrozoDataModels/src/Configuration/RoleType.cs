namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types de rôle comparés, après conversion en int, au RoleId d'un TiersRole.
    /// </summary>
    public enum RoleType
    {
        /// <summary>
        /// Rôle point de vente. Valeur non connue dans ce code : 0 ne correspond à aucun RoleId, à
        /// remplacer par le code du rôle en base.
        /// </summary>
        PointDeVente_Suite = 0
    }
}
