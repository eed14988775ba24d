namespace Dalrozo.Data.Models.Enums.Patrimoine
{
    /// <summary>
    /// Codes de type d'adresse des patrimoines (Adresse.CodeTypeAdresse, un int).
    /// </summary>
    public static class CodeTypeAdresse
    {
        /// <summary>
        /// Adresse d'un bâtiment
        /// </summary>
        public const int Batiment = 5;

        /// <summary>
        /// Abord d'un espace vert
        /// </summary>
        public const int AbordEspaceBude = 6;

        /// <summary>
        /// Abord de face (adresse de début d'une voirie)
        /// </summary>
        public const int AbordFace = 7;

        /// <summary>
        /// Abord arrière (adresse de fin d'une voirie)
        /// </summary>
        public const int AbordArriere = 8;
    }
}
