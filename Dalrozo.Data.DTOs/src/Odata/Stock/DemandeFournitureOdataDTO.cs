/*
 * Describes a DemandeFourniture supply request for OData on top of NumberDTO: its type, its work
 * and request states, a magasinier id and the requester. It can be attached to a work order, a
 * repair order, a task or a patrimoine, each through a nullable id paired with a navigation
 * object.
 */
using Dalrozo.Data.DTOs.Odata.Intervention;
using Dalrozo.Data.DTOs.Odata.ParcAuto;
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Magasins;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Stock
{
    [AutoMapper(typeof(DemandeFourniture))]
    public class DemandeFournitureOdataDTO : NumberDTO
    {
        public TypeDFO TypeDFO { get; set; }
        public EtatTravaux EtatTravaux { get; set; }
        public EtatDemande EtatDemande { get; set; }

        /// <summary>
        /// MagasinierId is carried without any navigation object.
        /// </summary>
        public int? MagasinierId { get; set; }

        public int? TiersDemandeurId { get; set; }
        public virtual TiersOdataDTO TiersDemandeur { get; set; }

        public int? BonDeTravauxId { get; set; }
        public virtual BonDeTravauxOdataDTO BonDeTravaux { get; set; }

        public int? OrdreDeReparationId { get; set; }
        public virtual OrdreDeReparationOdataDTO OrdreDeReparation { get; set; }

        public int? TacheId { get; set; }
        public virtual TacheOdataDTO Tache { get; set; }

        public int? PatrimoineId { get; set; }
        public virtual PatrimoineOdataDTO Patrimoine { get; set; }
    }
}
