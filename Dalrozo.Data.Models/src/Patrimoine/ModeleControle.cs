using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.References;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Control template. It sets the allowed asset types, the state category and the mail
    /// customisation.
    /// </summary>
    public class ModeleControle : Entity
    {
        [Required]
        public string Libelle { get; set; }

        /// <summary>
        /// States offered by controls of this template come from this category.
        /// </summary>
        [Required]
        public int CategorieEtatsId { get; set; }

        /// <summary>
        /// Type de controle
        /// </summary>
        [Required]
        public TypeControle TypeControle { get; set; }

        /// <summary>
        /// Masque d’Environnement : le point de contrôle peut être ou non associé à un ou plusieurs environnements
        /// </summary>
        [Required]
        public TypePatrimoine MasqueTypePatrimoine { get; set; }

        /// <summary>
        /// Type de bon
        /// </summary>
        [Required]
        public TypeBon MasqueTypeBon { get; set; }

        public int? NatureActiviteId { get; set; }

        /// <summary>
        /// Nombre d’occurrences maximales des notifications du point de contrôles
        /// </summary>
        public int? NbOccurrenceMaxi { get; set; }

        /// <summary>
        /// Observation
        /// </summary>
        public string Observations { get; set; }

        /// <summary>
        /// State preselected when an intervention is recorded.
        /// </summary>
        public int? EtatControleDefautId { get; set; }

        #region Personnalisation des mails envoyés aux destinataires associés, si besoin. 

        /// <summary>
        /// Indicateur de besoin de personnalisation des mails
        /// </summary>
        [Required]
        public bool fPersonnaliserMail { get; set; }

        /// <summary>
        /// Texte d’observation pour l’objet du mail
        /// </summary>
        public string ObjetMailObs { get; set; }

        /// <summary>
        /// Texte d’observation complémentaire pour le corps du mail
        /// </summary>
        public string PhraseMailObs { get; set; }

        #endregion

        public virtual NatureActivite NatureActivite { get; set; }

        public virtual CategorieEtatControle CategorieEtats { get; set; }

        public virtual ICollection<PointAVerifier> PointsAVerifier { get; set; }

        [JsonIgnore]
        public virtual ICollection<ModelControlColumnMsg> ColonnesMsg { get; set; }
    }
}
