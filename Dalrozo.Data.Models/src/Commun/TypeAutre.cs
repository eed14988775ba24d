namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Valeurs de CategorieCaracteristique.TypeAutre propres aux bons de travaux (même colonne que
    /// CategorieCaracteristiqueTypeAutre, d'où le type des constantes).
    /// </summary>
    public static class TypeAutre
    {
        /// <summary>
        /// Catégorie qualité de service d'un bon de travaux
        /// </summary>
        public const CategorieCaracteristiqueTypeAutre BonTravauxQualiteDeService = (CategorieCaracteristiqueTypeAutre)2;

        /// <summary>
        /// Catégorie qualité de facturation d'un bon de travaux
        /// </summary>
        public const CategorieCaracteristiqueTypeAutre BonTravauxQualiteDeFacturation = (CategorieCaracteristiqueTypeAutre)1;
    }
}
