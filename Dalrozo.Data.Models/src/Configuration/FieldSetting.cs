namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Réglage d'affichage d'un champ ; aucun membre ne vaut 0, donc une valeur par défaut ne
    /// masque, n'affiche ni n'impose le champ.
    /// </summary>
    public enum FieldSetting : short
    {
        /// <summary>
        /// Le champ sera masqué
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// Le champ sera visible
        /// </summary>
        Visible = 2,

        /// <summary>
        /// Le champ sera obligatoire
        /// </summary>
        Required = 3
    }
}
