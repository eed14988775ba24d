using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// A characteristic value expected by a rating; a null CaracteristiqueValeurId means no value
    /// is required.
    /// </summary>
    public class PatrimoineNotationCaracteristique : Entity
    {
        /// <summary>
        /// Id de la notation
        /// </summary>
        [Required]
        public int PatrimoineNotationId { get; set; }

        /// <summary>
        /// Id de la caractéristique sur laquelle on sélectionne une valeur
        /// </summary>
        [Required]
        public int CaracteristiqueId { get; set; }

        /// <summary>
        /// Id de la valeur sélectionnée sur cette caractéristique
        /// </summary>
        public int? CaracteristiqueValeurId { get; set; }
    }

    /// <summary>
    /// A rating shown when its triggering characteristic value is picked for the given asset type
    /// and natures.
    /// </summary>
    public class PatrimoineNotation : Entity
    {
        /// <summary>
        /// Type d'élement patrimoniaux concernés par cette notation
        /// </summary>
        public TypePatrimoine TypePatrimoine { get; set; }

        /// <summary>
        /// Id de la caractéristique qui a pour fonctions de déclencher le display de la notation si une de ses valeur est sélectionnée lors de la création d'un élément patrimonial
        /// </summary>
        public int? CaracteristiqueId { get; set; }

        /// <summary>
        /// Liste des natures concernées par la notation
        /// </summary>
        public virtual ICollection<PatrimoineNotationNature> Natures { get; set; }

        /// <summary>
        /// Liste des caractéristiques avec la valeur à sélectionner pour la notation
        /// </summary>
        public virtual ICollection<PatrimoineNotationCaracteristique> Caracteristiques { get; set; }
    }

    /// <summary>
    /// Has no Id of its own, so the key is expected to be formed from the notation and nature ids.
    /// </summary>
    public class PatrimoineNotationNature
    {
        /// <summary>
        /// Id de la notation
        /// </summary>
        [Required]
        public int PatrimoineNotationId { get; set; }

        /// <summary>
        /// Notation
        /// </summary>
        public virtual PatrimoineNotation PatrimoineNotation { get; set; }

        /// <summary>
        /// Id de la nature
        /// </summary>
        [Required]
        public int NaturePatrimoineId { get; set; }

        /// <summary>
        /// Nature
        /// </summary>
        public virtual NaturePatrimoine NaturePatrimoine { get; set; }
    }
}
