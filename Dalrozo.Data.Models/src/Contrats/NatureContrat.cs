namespace Dalrozo.Data.Models.Contrats
{
    /// <summary>
    /// Nature de contrat
    /// </summary>
    public class NatureContrat : Entity
    {
        /// <summary>
        /// Libellé de la nature de contrat
        /// </summary>
        public string Libelle { get; set; }
    }
}
