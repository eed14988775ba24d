using System.Collections.Generic;

namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Classe de base d'un bon
    /// </summary>
    public abstract class BonEntity : NumberEntity
    {
        /// <summary>
        /// Liste des pièces jointes du bon
        /// </summary>
        public virtual ICollection<PieceJointe> PiecesJointes { get; set; }
    }

    /// <summary>
    ///  Classe de base d'un bon comportant un état
    /// </summary>
    public abstract class BonEtatTravauxEntity : BonEntity
    {
        /// <summary>
        /// Etat du bon
        /// </summary>
        public EtatTravaux EtatTravaux { get; set; }
    }

    /// <summary>
    /// Classe de base d'un bon avec la saisie des heures d'intervention
    /// </summary>  
    public abstract class BonHeureEntity : BonEtatTravauxEntity
    {
        /// <summary>
        /// Montant total des fournitures
        /// </summary>
        public decimal MontantFournitures { get; set; }

        /// <summary>
        /// Montant total des main d'oeuvres
        /// </summary>
        public decimal MontantMainDOeuvre { get; set; }

        /// <summary>
        /// Montant total des véhicules
        /// </summary>
        public decimal MontantHeuresVehicule { get; set; }

        /// <summary>
        /// Nombre total d'heures
        /// </summary>        
        public decimal NombreDHeures { get; set; }

        /// <summary>
        /// Saisie des heures des agents
        /// </summary>
        public virtual ICollection<Interventions.HeureAgent> HeuresAgent { get; set; }

        /// <summary>
        /// Saisie des heures des véhicules
        /// </summary>
        public virtual ICollection<Interventions.HeureVehicule> HeuresVehicule { get; set; }

        /// <summary>
        /// Saisie des fournitures diverses
        /// </summary>
        public virtual ICollection<Interventions.DiversFourniture> DiversFournitures { get; set; }
    }
}
