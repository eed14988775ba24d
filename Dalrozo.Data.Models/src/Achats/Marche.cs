using System;
using System.Collections.Generic;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Achats
{
    /// <summary>
    /// Marchés
    /// </summary>
    public class Marche : NumberEntity
    {
        /// <summary>
        /// Date de début
        /// </summary>
        public DateTime? DateDebut { get; set; }

        /// <summary>
        /// Date de fin
        /// </summary>
        public DateTime? DateFin { get; set; }

        /// <summary>
        /// Date de notification
        /// </summary>
        public DateTime DateDeNotification { get; set; }

        /// <summary>
        /// Date de clôture
        /// </summary>
        public DateTime? DateDeCloture { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Numéro de lot
        /// </summary>
        public string NumeroDeLot { get; set; }

        /// <summary>
        /// Clé de la collectivité propriétaire du marché. Non nullable, donc tout marché doit être
        /// rattaché à une collectivité existante.
        /// </summary>
        public int CollectiviteId { get; set; }
        /// <summary>
        /// Collectivité chargée en différé (virtual) ; seule CollectiviteId est nécessaire pour
        /// enregistrer le marché.
        /// </summary>
        public virtual Collectivite Collectivite { get; set; }

        /// <summary>
        /// Clé du fournisseur
        /// </summary>
        public int FournisseurId { get; set; }

        /// <summary>
        /// Fournisseur
        /// </summary>
        public virtual Fournisseur Fournisseur { get; set; }

        /// <summary>
        /// Id Service gestionnaire
        /// </summary>
        public int? ServiceGestionnaireId { get; set; }

        /// <summary>
        /// Enumération des marchés par exercice
        /// </summary>
        public virtual ICollection<MarcheExercice> MarcheExercice { get; set; }

        /// <summary>
        /// Pièces jointes
        /// </summary>
        public virtual ICollection<Dalrozo.Data.Models.Commun.PieceJointe> PiecesJointes { get; set; }
    }
}
