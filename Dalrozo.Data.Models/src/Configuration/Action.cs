namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Action soumise à droits, pour une fonction et un type d'action; l'Id est fourni par l'application.
    /// </summary>
    public class Action
    {
        /// <summary>
        /// Identifiant de l'action (non généré par la base)
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Fonction concernée
        /// </summary>
        public Fonction Fonction { get; set; }

        /// <summary>
        /// Type d'action
        /// </summary>
        public TypeAction TypeAction { get; set; }

        /// <summary>
        /// Valeur 1 de l'action
        /// </summary>
        public bool Valeur1 { get; set; }

        /// <summary>
        /// Valeur 2 de l'action
        /// </summary>
        public bool Valeur2 { get; set; }

        /// <summary>
        /// Valeur 3 de l'action
        /// </summary>
        public bool Valeur3 { get; set; }
    }
}
