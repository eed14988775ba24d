namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types de rôle comparés, après conversion en int, au RoleId d'un TiersRole.
    /// </summary>
    public enum RoleType
    {
        /// <summary>
        /// Rôle des agents exécutants (AgentsService.GetAgentsExecutants) : celui d'AgentExecutant.
        /// </summary>
        PointDeVente_Suite = (int)Ressources.RoleId.AgentExecutant
    }
}
