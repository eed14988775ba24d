namespace Dalrozo.Data.Services.Configuration.Tools
{
    /// <summary>
    /// Opération portée par la valeur (ShortValue) d'un paramètre d'écran de type Int qui remplace
    /// un paramètre booléen de l'application : seule Fusion le rend vrai.
    /// </summary>
    public enum OperationEnum : short
    {
        /// <summary>
        /// Valeur supposée (1, zéro restant la valeur par défaut d'un paramètre non renseigné), à
        /// vérifier dans les paramètres d'écran en base.
        /// </summary>
        Fusion = 1
    }
}
