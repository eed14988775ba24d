/*
 * Carries an insurance contract to the OData layer: its identifiers and dates, three third-party
 * links, and its per-year and deductible lines. The nested DTOs let one contract be read with its
 * insurer, insured party, manager and child rows in a single shape.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Ressources;
using AutoMapper;
using System;
using System.Collections.Generic;

namespace Dalrozo.Data.DTOs.Odata.ParcAuto
{
    [AutoMapper(typeof(ContratAssurance))]
    public class ContratAssuranceOdataDTO : Dalrozo.Data.DTOs.DTO
    {
        [Odata("Numéro de contrat Assurance")]
        public string numero_contrat { get; set; }

        [Odata("Numéro de risque")]
        public string numero_risque { get; set; }

        /// <summary>
        /// Insurer and insured party are both TiersOdataDTO and are told apart only by the property
        /// they sit in.
        /// </summary>
        public virtual TiersOdataDTO TiersAssureur { get; set; }
        public virtual TiersOdataDTO TiersAssure { get; set; }

        [Odata("Date du contrat")]
        public DateTime date_contrat { get; set; }

        /// <summary>
        /// Nullable, so a contract may have no due date, while date_contrat is always set.
        /// </summary>
        [Odata("Date d'échance")]
        public DateTime? Date_echeance { get; set; }

        [Odata("Observations")]
        public string observations { get; set; }

        [Odata("Objet")]
        public string objet { get; set; }

        public virtual TiersOdataDTO TiersGestionnaire { get; set; }

        /// <summary>
        /// These lists hold the rows from ContratAssuranceExerciceOdataDTO and
        /// ContratAssuranceFranchiseOdataDTO.
        /// </summary>
        public virtual ICollection<ContratAssuranceExerciceOdataDTO> Exercice { get; set; }
        public virtual ICollection<ContratAssuranceFranchiseOdataDTO> Franchise { get; set; }
    }
}
