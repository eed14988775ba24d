using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Magasins
{
    /// <summary>
    /// Returned-goods line of a delivery note, for one supply request line.
    /// </summary>
    public class BordereauLivLigneRetour : Entity
    {
        #region Proprietes

        public int BordereauLivraisonId { get; set; }

        /// <summary>
        /// Kept out of JSON and DataContract output to avoid a cycle back through the note's
        /// Retours collection.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual BordereauLivraison BordereauLivraison { get; set; }

        public string NumeroColis { get; set; }

        public int? ReferentielColisId { get; set; }
        public virtual ReferentielColis ReferentielColis { get; set; }

        public decimal QuantiteRetournee { get; set; }

        public int DemandeFournitureLigneId { get; set; }
        public virtual DemandeFournitureLigne DemandeFournitureLigne { get; set; }

        /// <summary>
        /// Requester of the supply request the returned line belongs to; null when not loaded.
        /// </summary>
        public string Destinataire => DemandeFournitureLigne?.DemandeFourniture?.TiersDemandeur?.ToString();

        public int? DestinataireId => DemandeFournitureLigne?.DemandeFourniture?.TiersDemandeurId;

        #endregion
    }
}
