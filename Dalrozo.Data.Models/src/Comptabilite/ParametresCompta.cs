namespace Dalrozo.Data.Models.Comptabilite
{
    /// <summary>
    /// Paramètres d'import/export compta
    /// </summary>
    public class ParametresCompta : Entity
    {
        /// <summary>
        /// Séparateur pour les fichiers d'export
        /// </summary>
        public string Separator { get; set; }
    }
}
