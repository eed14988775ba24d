/*
 * Records a miscellaneous supply line that can hang off a work order, a repair order, a task or an
 * article, each through an optional key, and computes its tax-inclusive total.
 */
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.ParcAuto;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Interventions
{
    public class DiversFourniture : Entity
    {
        #region Proprietes

        [MaxLength(50)]
        public string Libelle { get; set; }

        public DateTime DateFourniture { get; set; }

        public decimal Quantite { get; set; }

        public decimal MontantUnitaireHT { get; set; }

        public bool Facturable { get; set; }

        public int? BonDeTravauxId { get; set; }
        /// <summary>
        /// JsonIgnore and IgnoreDataMember keep each navigation object out of JSON and
        /// data-contract output, so only the keys are serialized.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual BonDeTravaux BonDeTravaux { get; set; }

        public int? OrdreDeReparationId { get; set; }
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual OrdreDeReparation OrdreDeReparation { get; set; }

        public int? TacheId { get; set; }
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual Tache Tache { get; set; }

        public int? ArticleId { get; set; }
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual Article Article { get; set; }

        public decimal? TauxDeTVA { get; set; }
        /// <summary>
        /// Recomputed from the other fields on every read, and the protected setter discards any
        /// value given to it. TauxDeTVA acts as a fraction: quantity 3 at 10 with a rate of 0.2
        /// gives 3 × 10 × 1.2 = 36, and a null rate gives 30.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public decimal MontantTotal 
        {
            get
            {
                return Quantite * MontantUnitaireHT * ( 1 + (TauxDeTVA.HasValue ? TauxDeTVA.Value : 0));
            }
            protected set { }
        }
        #endregion
    }
}
