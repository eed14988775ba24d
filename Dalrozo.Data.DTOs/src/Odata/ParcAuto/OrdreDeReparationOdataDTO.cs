/*
 * Carries a repair order to the OData layer: its description, state, planned and actual dates, the
 * vehicle and the executing service, the asset assignment it bills against, and cost and time
 * figures. Related records come as an id paired with a nested DTO, so a reader can use the key
 * alone when the navigation object is not loaded.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.Models.ParcAuto;
using System;
using System.Collections.Generic;

namespace Dalrozo.Data.DTOs.Odata.ParcAuto
{
    [AutoMapper(typeof(OrdreDeReparation))]
    public class OrdreDeReparationOdataDTO : Dalrozo.Data.DTOs.DTO
    {
        [Odata("Objet")]
        public string Objet { get; set; }

        [Odata("Description")]
        public string Description { get; set; }

        [Odata("Etat de la demande")]
        public Models.Commun.EtatDemande EtatDemande { get; set; }

        [Odata("Date de saisie")]
        public DateTime DateOR { get; set; }

        /// <summary>
        /// Start and end of the planned slot are both nullable, so an order can exist before it is
        /// scheduled.
        /// </summary>
        [Odata("Date de début programmée")]
        public DateTime? DateProgrammee { get; set; }

        [Odata("Date de fin programmée")]
        public DateTime? DateProgrammeeFin { get; set; }

        [Odata("Date d'entrée du véhicule")]
        public DateTime? DateEntree { get; set; }

        /// <summary>
        /// Non-nullable ids like this one and VehiculeId are required links, while nullable ones
        /// such as NatureActiviteId and MaitreDOeuvreId are optional.
        /// </summary>
        public int ServiceExecutantId { get; set; }
        public virtual TiersOdataDTO ServiceExecutant { get; set; }

        public int VehiculeId { get; set; }
        public virtual VehiculeOdataDTO Vehicule { get; set; }

        /// <summary>
        /// Set of asset interventions, held beside the single Vehicule reference.
        /// </summary>
        public virtual ICollection<InterventionPatrimoineOdataDTO> Vehicules { get; set; }

        public int? NatureActiviteId { get; set; }
        public virtual Reference.NatureActiviteOdataDTO NatureActivite { get; set; }

        /// <summary>
        /// Odometer reading recorded on this order, an int like the counters on VehiculeOdataDTO.
        /// </summary>
        [Odata("Compteur")]
        public int Compteur { get; set; }

        public int PatrimoineAffectationId { get; set; }
        public virtual PatrimoineAffectationOdataDTO PatrimoineAffectation { get; set; }

        public int? MaitreDOeuvreId { get; set; }
        public virtual TiersOdataDTO MaitreDOeuvre { get; set; }

        [Odata("Temps estimé")]
        public decimal TempsEstime { get; set; }

        [Odata("Coût des prestations livrées")]
        public decimal MontantPrestations { get; set; }

        [Odata("Demander par messagerie")]
        public bool DemandeParMessagerie { get; set; }

        [Odata("Suivi demandé")]
        public bool SuiviDemande { get; set; }

        /// <summary>
        /// Int16 code with no label.
        /// </summary>
        public Int16 CodeProgrammation { get; set; }

        /// <summary>
        /// Both codes are nullable ids with no navigation object.
        /// </summary>
        public int? CodeTiersProprietaireDuPatrimoine { get; set; }
        public int? CodeTiersServiceDuPatrimoine { get; set; }
    }
}
