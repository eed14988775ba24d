namespace Dalrozo.Data.Models.Enums.Patrimoine
{
    /// <summary>
    /// Codes de type d'équipement (Equipement.CodeTypeEquipement, un int).
    /// </summary>
    public static class CodeTypeEquipement
    {
        /// <summary>
        /// Equipement à l'unité (bâtiment)
        /// </summary>
        public const int Unite = 0;

        /// <summary>
        /// Equipement linéaire (espace vert)
        /// </summary>
        public const int Linear = 1;

        /// <summary>
        /// Equipement surfacique (voirie)
        /// </summary>
        public const int Surfacique = 2;
    }
}
