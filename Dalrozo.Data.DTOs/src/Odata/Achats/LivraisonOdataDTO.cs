/*
 * Represents a delivery note mapped from the BonDeLivraison model: delivery date, the supplier's
 * delivery-note number, requesting party, author, collector, observations and the service-done
 * date and state. It derives from NumberDTO and lists its items as LivraisonLigneSimpleOdataDTO
 * lines.
 */
using System;
using System.Collections.Generic;

using AutoMapper;

using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs.Odata.Achats
{
    [AutoMapper(typeof(BonDeLivraison))]
    public class LivraisonOdataDTO : NumberDTO
    {
        [Odata("Date de livraison")]
        public DateTime DateDeLivraison { get; set; }

        [Odata("Numéro du BL du fournisseur")]
        public string NumeroBLFournisseur { get; set; }

        public int? TiersDemandeurId { get; set; }

        public TiersOdataDTO TiersDemandeur { get; set; }

        public ICollection<LivraisonLigneSimpleOdataDTO> Lignes { get; set; }

        public int code_cde { get; set; }

        [Odata("Auteur")]
        public string auteur { get; set; }

        [Odata("Retirant")]
        public string retirant { get; set; }

        [Odata("Observations")]
        public string observation { get; set; }

        /// <summary>
        /// The date is nullable while EtatServiceFait is not, so the state always has a value even
        /// when no date is set.
        /// </summary>
        [Odata("Date du service fait")]
        public DateTime? DateServiceFait { get; set; }

        [Odata("Etat du service fait")]
        public eEtatServiceFait EtatServiceFait { get; set; }
    }
}
