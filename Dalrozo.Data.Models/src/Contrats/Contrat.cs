using System;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Contrats
{
    /// <summary>
    /// Contrat d'entretien, suivi par un service gestionnaire.
    /// </summary>
    public class Contrat : NumberEntity
    {
        /// <summary>
        /// Objet du contrat
        /// </summary>
        public string Objet { get; set; }

        /// <summary>
        /// Description du contrat
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Date de début du contrat
        /// </summary>
        public DateTime DateDebutContrat { get; set; }

        /// <summary>
        /// Date de fin du contrat
        /// </summary>
        public DateTime DateFinContrat { get; set; }

        /// <summary>
        /// Délai de dénonciation, en mois avant la date de fin
        /// </summary>
        public int? DelaiDenonciation { get; set; }

        /// <summary>
        /// Date de renouvellement du contrat
        /// </summary>
        public DateTime? DateRenouvellementContrat { get; set; }

        /// <summary>
        /// Date de résiliation du contrat
        /// </summary>
        public DateTime? DateResiliationContrat { get; set; }

        /// <summary>
        /// Etat des travaux du contrat
        /// </summary>
        public EtatTravaux EtatTravaux { get; set; }

        /// <summary>
        /// Identifiant du service gestionnaire
        /// </summary>
        public int? ServiceGestionnaireId { get; set; }

        /// <summary>
        /// Service gestionnaire
        /// </summary>
        public virtual Service ServiceGestionnaire { get; set; }

        /// <summary>
        /// Identifiant de la nature du contrat
        /// </summary>
        public int? NatureId { get; set; }

        /// <summary>
        /// Nature du contrat
        /// </summary>
        public virtual NatureContrat Nature { get; set; }
    }
}
