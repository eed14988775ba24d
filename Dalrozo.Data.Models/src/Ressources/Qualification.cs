using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Ressources
{
    /// <summary>
    /// Qualification  d'un agent (charpentier, électricien, autoriste, etc...).
    /// </summary>
    public class Qualification : Entity
    {
        /// <summary>
        /// Reference amounts for a trade; Agent and Service carry their own copies of the same four
        /// fields.
        /// </summary>
        public string Libelle { get; set; }

        /// <summary>
        /// Salaire brut horaire de l'agent
        /// </summary>
        public decimal TauxHoraire { get; set; }

        /// <summary>
        /// Droit à l'habillement pour l'agent (60.40 € pour les personels techniques en 2021)
        /// </summary>
        public decimal DroitHabillement { get; set; }

        /// <summary>
        /// Droit à l'outillage pour l'agent (50.00 € pour les électriciens en 2021)
        /// </summary>
        public decimal DroitOutillage { get; set; }

        /// <summary>
        /// Droit au matériel pour l'agent (60.00 € pour les électriciens en 2021)
        /// </summary>
        public decimal DroitMateriel { get; set; }
    }
}
