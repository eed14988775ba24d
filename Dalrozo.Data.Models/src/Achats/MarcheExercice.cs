using System;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Achats
{
    /// <summary>
    /// Marchés par exercice
    /// </summary>
    public class MarcheExercice : Entity
    {
        /// <summary>
        /// Date de début
        /// </summary>
        public DateTime DateDebut { get; set; }

        /// <summary>
        /// Date de fin
        /// </summary>
        public DateTime DateFin { get; set; }

        /// <summary>
        /// Exercice en cours
        /// </summary>
        public bool EnCours { get; set; }

        /// <summary>
        /// Identifiant du marché
        /// </summary>
        public int MarcheId { get; set; }

        /// <summary>
        /// Marché
        /// </summary>
        public virtual Marche Marche { get; set; }

        /// <summary>
        /// Clé du fournisseur
        /// </summary>
        public int FournisseurId { get; set; }

        /// <summary>
        /// Fournisseur
        /// </summary>
        public virtual Fournisseur Fournisseur { get; set; }
    }
}
