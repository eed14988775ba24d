namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Menus masqué pour un utilisateur
    /// </summary>
    public class UtilisateurMenu : TimeStampedEntity
    {
        /// <summary>
        /// Identifiant de l'utilisateur
        /// </summary>
        public int UtilisateurId { get; set; }
        /// <summary>
        /// Identifiant du module
        /// </summary>
        public ModuleId ModuleId { get; set; }
        /// <summary>
        /// Identifiant du menu
        /// </summary>
        public int MenuId { get; set; }
        /// <summary>
        /// Identifiant de la fonction
        /// </summary>
        public int FunctionId { get; set; }
        /// <summary>
        /// Indique si le menu est masqué
        /// </summary>
        public bool Masque { get; set; }
    }

    /// <summary>
    /// Modules de l'application visibles pour un compte utilisateur
    /// </summary>
    public class UtilisateurModule : TimeStampedEntity
    {
        /// <summary>
        /// Identifiant du compte utilisateur
        /// </summary>
        public int UtilisateurId { get; set; }
        /// <summary>
        /// Module de l'application
        /// </summary>
        public ModuleId ModuleId { get; set; }
        /// <summary>
        /// Indique si le module est affiché pour le compte utilisateur
        /// </summary>
        public bool Visible { get; set; }
        /// <summary>
        /// Ordre d'apparition du menu
        /// </summary>
        public short Ordre { get; set; }
    }
}
