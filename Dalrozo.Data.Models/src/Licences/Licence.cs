namespace Dalrozo.Data.Models.Licences
{
    /// <summary>
    /// Noms de licence passés à l'attribut License des contrôleurs web service.
    /// </summary>
    public static class Licence
    {
        /// <summary>
        /// Module des web services de références
        /// </summary>
        public const string REFERENCES_NOM = "References";

        /// <summary>
        /// Opération d'obtention
        /// </summary>
        public const string WS_OBTENIR = "Obtenir";
    }
}
