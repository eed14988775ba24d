using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Ressources
{
    /// <summary>
    /// Cache uniquement pour le chargement des habilitations et fonctionnalites lors de la phase d'authentification.
    /// </summary>
    public class NatureTiers : Entity
    {
        /// <summary>
        /// Libelle and Numero are optional; only TypeTiers is required.
        /// </summary>
        public string Libelle { get; set; }

        public string Numero { get; set; }

        /// <summary>
        /// Required on an enum does not reject its default value.
        /// </summary>
        [Required]
        public TypeTiers TypeTiers { get; set; }
    }
}
