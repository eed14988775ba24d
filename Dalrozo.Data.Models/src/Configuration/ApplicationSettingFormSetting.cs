namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Lien entre un paramètre de l'application et un paramètre par écran qui le remplace.
    /// </summary>
    public class ApplicationSettingFormSetting
    {
        /// <summary>
        /// Paramètre de l'application remplacé
        /// </summary>
        public ParametreConfigApplication ApplicationSettingId { get; set; }

        /// <summary>
        /// Identifiant de la fonction
        /// </summary>
        public int FunctionId { get; set; }

        /// <summary>
        /// Identifiant du paramètre de l'écran
        /// </summary>
        public int FormSettingId { get; set; }

        /// <summary>
        /// Identifiant de l'écran
        /// </summary>
        public int FormId { get; set; }

        /// <summary>
        /// Type du paramètre de l'écran, qui choisit la valeur lue
        /// </summary>
        public FormSettingType FormSettingType { get; set; }

        /// <summary>
        /// Réglage du champ lorsque la case n'est pas cochée
        /// </summary>
        public FieldSetting? FieldSettingValueUnchecked { get; set; }

        /// <summary>
        /// Indique si la valeur booléenne est inversée
        /// </summary>
        public bool InvertValue { get; set; }
    }
}
